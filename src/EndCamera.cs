/*
 * Runs an intro shot from this object's own animation and then hands the view to the main camera's
 * FollowCam tracking the car. Start hides the main camera, lets the clip play, and rewinds it
 * fast. Stop_Animation then blends FollowCam in before Ready_To_Race, which destroys this object.
 * Space or the skip button jumps straight to Ready_To_Race.
 */
using UnityEngine;
using System.Collections;

public class EndCamera : MonoBehaviour
{
    private Camera main;

    public Texture2D skipButton;
    public Texture2D skipButtonDown;
    private Rect skipRect;

    public bool completedLevel = false;

    public Transform TargetLookAt;
    public float Distance = 20.0f;

    IEnumerator Start()
    {

        main = Camera.main;
        main.enabled = false;


        string clipName = animation.clip.name;

        while (animation.isPlaying)
        {

            yield return null;
        }
        // Starting from the clip's end at speed -10 rewinds it ten times faster than normal
        // playback.
        animation[clipName].speed = -10.0f;
        animation[clipName].time = animation[clipName].length;
        animation.Play();

        while (animation[clipName].time > animation[clipName].length * 0.33f)
        {

            yield return null;
        }

        while (animation.isPlaying)
        {
            // Mathf.Lerp clamps its factor, so the speed eases from -10 at one third of the clip
            // toward -1 at time 0. At one sixth of the length the factor is 0.5, giving a speed of
            // -5.5.
            animation[clipName].speed = Mathf.Lerp(-1.0f, -10.0f, animation[clipName].time / (animation[clipName].length * 0.33f));
            yield return null;
        }

        StartCoroutine(Stop_Animation());

    }

    void Update()
    {

        // Orbits the world origin about the up axis at 10 degrees per second while the shot runs.
        transform.RotateAround(Vector3.zero, Vector3.up, 10 * Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.Space))
        {
            StopCoroutine("Stop_Animation");
            Ready_To_Race();
        }

    }

    void OnGUI()
    {
        GUI.depth = 0;

        // Sizes scale from a layout 1536 pixels wide. At a screen width of 768 the button is 129
        // by 124.5 and sits a tenth of its size in from the bottom-right corner.
        float skipWidth = 258f * (Screen.width / 1536f);
        float skipHeight = 249f * (Screen.width / 1536f);
        skipRect = new Rect(Screen.width - skipWidth * 1.1f, Screen.height - skipHeight * 1.1f, skipWidth, skipHeight);


        if (GUI.RepeatButton(skipRect, string.Empty, GUIStyle.none))
        {
            GUI.DrawTexture(skipRect, skipButtonDown);

            if (Input.GetMouseButtonUp(0))
            {
                StopCoroutine("Stop_Animation");
                Ready_To_Race();
            }
        }

        else GUI.DrawTexture(skipRect, skipButton);

    }

    IEnumerator Stop_Animation()
    {
        yield return new WaitForSeconds(0.5f);
        main.enabled = true;
        FollowCam fc = main.GetComponent<FollowCam>();
        fc.smooth = true;
        fc.dummyTransform.position = transform.position;
        fc.dummyTransform.transform.rotation = transform.rotation;
        gameObject.camera.enabled = false;
        main.GetComponent<FollowCam>().target = GameGlobals.Instance.car.transform;
        main.GetComponent<FollowCam>().zoomDampening = 50.0f;
        // FollowCam follows smoothed with zoomDampening 50 for two seconds. Ready_To_Race then
        // turns smoothing off and sets the dampening to 2.
        yield return new WaitForSeconds(2.0f);
        Ready_To_Race();

    }

    void Ready_To_Race()
    {
        main.enabled = true;
        main.GetComponent<FollowCam>().target = GameGlobals.Instance.car.transform;
        main.GetComponent<FollowCam>().smooth = false;
        main.GetComponent<FollowCam>().zoomDampening = 2.0f;

        Destroy(gameObject);

    }

}

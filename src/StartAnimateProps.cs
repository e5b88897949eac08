/*
 * Moves a transform between two points, or plays animation clips, when an object tagged "Player"
 * enters or leaves this object's trigger. With newAproach set, a start fills startMarker,
 * endMarker, duration and startTime, Update lerps objectToMove from these each frame while
 * isMoving, and the AnimationReachedGoal coroutine waits out the leg and then, by wrapMode, starts
 * the reverse leg or stops. Without newAproach, entering and leaving play the named clips on anim.
 * isAlreadyPLayed keeps repeated entries from restarting a run until it is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartAnimateProps : MonoBehaviour
{
    public enum WrapMode { loop, pingPong, once, clamp };
    public Transform objectToMove;
    public Animation anim;
    public AnimationClip animToStartOnEnter;
    public AnimationClip animToStartOnExit;
    bool isPlayerInside;
    public bool playOnlyOnce;
	public bool startDelay;
    public float startDelayTime;
    public bool playExitTrigger = true;

    bool isAlreadyPLayed;

    public float timeOnEnter;
    public float timeOnExit;

    /// <summary>
    /// Update divides elapsed time by this, so it must match the wait given to AnimationReachedGoal
    /// for the lerp to reach the end marker as the coroutine fires.
    /// </summary>
    float duration;//seconds it takes to complete the translation
    Transform startMarker;//object move from
    Transform endMarker;//object move to

    float startTime;//when the lerp started

    public bool playOnAwake;
    public bool isMoving;

    public WrapMode wrapMode;
    //starting point
    public Transform startPoint;
    //ending point
    public Transform endPoint;
    public bool newAproach;

    void Start()
    {
        if (playOnAwake)
        {
            // playOnAwake overrides any inspector wrap mode with loop.
            wrapMode = WrapMode.loop;
            if (newAproach)
            {
                isMoving = true;
                duration = timeOnEnter;
                startMarker = startPoint;
                endMarker = endPoint;
                startTime = Time.time;

                StartCoroutine(AnimationReachedGoal(timeOnEnter));
            }
        }
    }
    //animToStartOnEnter
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            isPlayerInside = true;
            if (!isAlreadyPLayed)
            {
                // Set before branching so that a second entry during a run is ignored; the
                // coroutine or the exit handler clears it.
                isAlreadyPLayed = true;

                if (newAproach)
                {
                    if (!isMoving)
                    {
						if (!startDelay) {
							isAlreadyPLayed = true;
							isMoving = true;
							duration = timeOnEnter;
							startMarker = startPoint;
							endMarker = endPoint;
							startTime = Time.time;

							StartCoroutine (AnimationReachedGoal (timeOnEnter));
						} else {
							// The movement setup runs in DelayedStart, called by name after
							// startDelayTime seconds.
							Invoke ("DelayedStart", startDelayTime);
						}
                    }
                }
                else
                {

                        if (animToStartOnEnter != null)
                        {
                        if (!playOnlyOnce)
                        {
                            // Without playOnlyOnce the flag is cleared at once, so every later
                            // entry replays the clip.
                            isAlreadyPLayed = false;
                        }
                            anim.Play(animToStartOnEnter.name);
                        }
                }
            }
        }
    }

    /// <summary>
    /// Same setup as the undelayed branch in OnTriggerEnter.
    /// </summary>
    void DelayedStart(){
		isAlreadyPLayed = true;
		isMoving = true;
		duration = timeOnEnter;
		startMarker = startPoint;
		endMarker = endPoint;
		startTime = Time.time;

		StartCoroutine (AnimationReachedGoal (timeOnEnter));
	}

    //animToStartOnExit
    void OnTriggerExit(Collider other)
    {
        if (playExitTrigger) {
            if (other.tag == "Player")
            {
                isPlayerInside = false;
                if (newAproach)
                {

                    // Only once mode reacts to the player leaving; the other modes are driven
                    // entirely by the coroutine.
                    switch (wrapMode)
                    {
                        case WrapMode.loop:

                            break;
                        case WrapMode.pingPong:

                            break;
                        case WrapMode.once:
                            // If a leg is still running, the return trip is left to the coroutine,
                            // which checks isPlayerInside when it arrives.
                            if (!isMoving)
                            {
                                duration = timeOnExit;
                                startMarker = endPoint;
                                endMarker = startPoint;
                                startTime = Time.time;

                                StartCoroutine(AnimationReachedGoal(timeOnExit));
                                isMoving = true;
                            }
                            break;
                        case WrapMode.clamp:

                            break;
                    }
                }
                else
                {

                        if (animToStartOnExit != null)
                        {
                        isAlreadyPLayed = false;
                            anim.Play(animToStartOnExit.name);
                        }
                }
            }
        }
    }

    void Update()
    {
        if (isMoving) {
            // For example, with duration 2 and 1 second elapsed, t is 0.5 and the object sits
            // halfway; Vector3.Lerp clamps t above 1, so the object rests on the end marker until
            // the markers are swapped.
            objectToMove.transform.position = Vector3.Lerp (startMarker.position, endMarker.position, (Time.time - startTime) / duration);
        }
    }

    IEnumerator AnimationReachedGoal(float timeToDestionation)
    {
        yield return new WaitForSeconds(timeToDestionation);

        switch (wrapMode)
        {
            case WrapMode.loop:
                // endMarker still equal to endPoint means the outbound leg just finished.
                if (endMarker == endPoint)
                {
                    duration = timeOnExit;
                    startMarker = endPoint;
                    endMarker = startPoint;
                    startTime = Time.time;

                    StartCoroutine(AnimationReachedGoal(timeOnExit));
                }
                else
                {
                    duration = timeOnEnter;
                    startMarker = startPoint;
                    endMarker = endPoint;
                    startTime = Time.time;

                    StartCoroutine(AnimationReachedGoal(timeOnEnter));
                }
                break;
            case WrapMode.pingPong:
                // pingPong makes one round trip per start, then stops.
                if (endMarker == endPoint)
                {
                    duration = timeOnExit;
                    startMarker = endPoint;
                    endMarker = startPoint;
                    startTime = Time.time;

                    StartCoroutine(AnimationReachedGoal(timeOnExit));
                }
                else
                {
                    // Clearing the flag lets the next entry start another round trip.
                    isAlreadyPLayed = false;
                    isMoving = false;
                }
                break;
            case WrapMode.once:
                isAlreadyPLayed = false;

                // In once mode the object waits at the end while the player stays inside; if the
                // player has already left, it heads back immediately.
                if (endMarker == endPoint)
                {
                    if (isPlayerInside)
                    {
                        isMoving = false;
                    }
                    else
                    {
                        duration = timeOnExit;
                        startMarker = endPoint;
                        endMarker = startPoint;
                        startTime = Time.time;

                        StartCoroutine(AnimationReachedGoal(timeOnExit));
                        isMoving = true;

                    }
                }
                else
                {
                    isMoving = false;
                    isAlreadyPLayed = false;
                }
                break;
            case WrapMode.clamp:
                // clamp stops at the first arrival and leaves isAlreadyPLayed set, so later
                // entries do not restart it.
                isMoving = false;
                break;
        }
    }
}

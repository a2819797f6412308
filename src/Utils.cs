/*
 * Shared UI helpers: queueing Spine animations on one track with an optional completion callback,
 * placing a prefab clone under a parent, and scaling a root vertically for screen aspect.
 */
using System.Collections;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// The body has no yield return, so all of it runs on the first step, when StartCoroutine
    /// starts it. The first name replaces track 0 with firstloop, middle names queue without
    /// looping, and the last name queues with lastloop. A single name uses firstloop only and still
    /// gets the callback.
    /// </summary>
    public static IEnumerator PlaySpine(Spine.Unity.SkeletonGraphic graphic, string[] animnames, bool firstloop, bool lastloop, System.Action callback = null)
    {
        if (graphic == null || animnames.Length == 0)
            yield break;

        Spine.AnimationState state = graphic.AnimationState;

        // Resets the bones to setup pose so that the first animation does not start from the
        // previous pose.
        graphic.Skeleton.SetToSetupPose();
        Spine.TrackEntry trackEntry = null;
        for (int i = 0; i < animnames.Length; i++)
        {
            if (i == 0)
            {
                trackEntry = state.SetAnimation(0, animnames[0], firstloop);
            }
            else if (i == animnames.Length - 1)
            {
                trackEntry = state.AddAnimation(0, animnames[animnames.Length - 1], lastloop, 0f);
            }
            else
            {
                state.AddAnimation(0, animnames[i], false, 0f);
            }

            if (callback != null && i == animnames.Length - 1)
            {

                // The callback is attached once, to the entry of the last name. If that entry
                // loops, Complete fires at the end of every loop.
                trackEntry.Complete += delegate (Spine.TrackEntry trackEntryDelegate)
                {
                    callback();
                };
            }
        }
    }

    /// <summary> 获取新的路径 </summary>
    public static Transform CreatNewGameObject(GameObject prefab, Transform parent = null)
    {
        var go = Object.Instantiate(prefab);
        // A clone of an inactive prefab is switched on before it is placed.
        if (!go.activeSelf)
            go.SetActive(true);
        var rect = go.transform;
        // SetParent keeps the world position, so scale and local position are then reset to place
        // the clone at the parent's origin at unit scale.
        rect.SetParent(parent);
        rect.localScale = Vector3.one;
        rect.localPosition = Vector3.zero;
        return rect;
    }

    /// <summary> 屏幕适应 </summary>
    public static float ScreenAspect(Transform root)
    {
        int screenheight = Screen.height;
        int screenwidth = Screen.width;
        float designrate = 1920f / 1080f;
        float _currentresolution = (float) screenwidth / screenheight;
        // Example: a 2340x1080 screen gives 2.1667 against the 1.7778 design ratio, so rScale is
        // about 0.82. x and z are set to 1 and the current y is multiplied, so repeated calls
        // compound.
        float rScale = designrate / _currentresolution;
        {
            root.localScale = new Vector3(1, root.localScale.y * rScale, 1);
        }

        return rScale;
    }
    
    /// <summary> debug并显示 </summary>
    public static void DebugMessage(string message)
    {
    }
}

/*
 * Reads view size, aspect and position from the camera tagged main and finishes on entry.
 */
using UnityEngine;
using DevionGames.UIWidgets;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Camera")]
    public class GetMainCameraParam : FsmStateAction
    {

        public FsmFloat XSize;
        public FsmFloat YSize;
        public FsmFloat aspect;
        public FsmVector3 Pos;


        public override void OnEnter()
        {
            Camera mainCam = Camera.main;
            // orthographicSize is half the view height, so this is half the width: size 5 at
            // aspect 1.6 gives 8.
            XSize.Value = mainCam.orthographicSize * mainCam.aspect;
            YSize.Value = mainCam.orthographicSize;
            aspect.Value = mainCam.aspect;
            Pos.Value = mainCam.gameObject.transform.position;
            Finish();

        }
    }
}

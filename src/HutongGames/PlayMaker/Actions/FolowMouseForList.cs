/*
 * Nudges the owner object every frame while the left mouse button is held; the action never
 * finishes on its own.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification Correct Number Click")]
	public class FolowMouseForList : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;


        private GameObject go;


        Vector3 pos1, pos2;

        public override void OnEnter()
		{
            go = Fsm.GetOwnerDefaultTarget(gameObject);
        }
	

        public override void OnUpdate()
        {
            if (Input.GetMouseButton(0))
            {
                pos1 = go.transform.position;
                pos2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pos2.z = 0;
                // Adds half the pointer's world x and y per second, measured from the world
                // origin: a pointer at (4,2) with 0.02 s per frame moves the object by
                // (0.04,0.02).
                pos1 += pos2 * Time.deltaTime / 2;
                go.transform.position = pos1;
            }
        }




    }







}

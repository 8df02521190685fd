/*
 * Walks down from the owner object one level for each entry in childIndexes, stores the object
 * reached in store, and finishes on entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_GameObject")]
	[Tooltip("Gets the Child of a GameObject by Index.\nE.g., O to get the first child. HINT: Use this with an integer variable to iterate through children.")]
	public class GetChildNumNum : FsmStateAction
	{
		[RequiredField]
        [Tooltip("The GameObject to search.")]
		public FsmOwnerDefault gameObject;

        [RequiredField]
        [Tooltip("The index of the child to find.")]
        public FsmInt[] childIndexes;

        [RequiredField]
		[UIHint(UIHint.Variable)]
		[Tooltip("Store the child in a GameObject variable.")]
		public FsmGameObject store;


		public override void OnEnter()
		{
			store.Value = DoGetChildNum(Fsm.GetOwnerDefaultTarget(gameObject));


			Finish();
		}

		GameObject DoGetChildNum(GameObject go)
		{
            // An empty array stores the owner itself.
            foreach (var childIndex in childIndexes)
            {
                // Each index wraps by the current child count, so with 5 children an index of 7
                // picks child 2. Every object on the path needs at least one child, or the modulo
                // divides by zero.
                go = go.transform.GetChild(childIndex.Value % go.transform.childCount).gameObject;
            }
            return go;
		}


    }
}

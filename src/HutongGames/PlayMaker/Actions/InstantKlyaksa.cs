/*
 * Replaces the clicked object with an active clone of a numbered child of KlyaksasParent, chosen
 * from the clicked object's name, and finishes on entry.
 */
using UnityEngine;
using DevionGames.UIWidgets;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_GameObject")]
    public class InstantKlyaksa : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject Clicked")]
        public FsmOwnerDefault gameObject;
        public FsmGameObject KlyaksasParent;

        public override void OnEnter()
        {
            var goPuziryok = Fsm.GetOwnerDefaultTarget(gameObject);

			// The name needs at least three characters with a digit at index 1. A 0 at index 2
			// multiplies it by ten, so '1' then '0' gives id 10 and child index 9.
			int id = int.Parse(string.Empty + goPuziryok.name[1]);
			if (goPuziryok.name[2] == '0')
				id *= 10;

			var goKlyaksa = KlyaksasParent.Value.transform.GetChild(id - 1).gameObject;
			GameObject instaKlyaksa = GameObject.Instantiate(goKlyaksa) as GameObject;
			// The clone sits one unit further along z than the clicked object and copies its
			// rotation.
			instaKlyaksa.transform.position = goPuziryok.transform.position + new Vector3(0f, 0f, 1f);
			instaKlyaksa.transform.rotation = goPuziryok.transform.rotation;
			instaKlyaksa.SetActive(true);
			// The clicked object is shrunk to zero scale, not destroyed or deactivated.
			goPuziryok.transform.localScale = Vector3.zero;

			Finish();
		}
    }
}

/*
 * Swaps a monster's sprites and lays out its parts from 1-based kit numbers, where 0 leaves that
 * part alone. changeSkin picks the body, substrate and core renderers by the object's tag. It then
 * sets body and substrate sprites, places the left-hand substrates for the form and mirrors them
 * to the right. Last, it picks a core sprite and positions and scales the core renderers from
 * posCores. Callers reach the instance through Link, which is only set once Awake has run.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// One core choice. isDual switches the core renderers to the two-core rows of posCores.
/// </summary>
[Serializable]
public class structCoreSprites {

	public Sprite sprCore;
	public bool isDual = false;
}

[Serializable]
public class structForms {

	public string name = "Form";
	/// <summary>
	/// Indexed by a kit value minus one, so kit value 1 picks element 0.
	/// </summary>
	public Sprite[] sprElement;
}

public class SkinController : MonoBehaviour {

	// Sprites
	public structForms[] sprBody;
	/// <summary>
	/// Outer arrays are indexed by kit_body_type minus one. Top substrates go to renderers 0 and 1,
	/// bottom substrates to renderers 4 and 5.
	/// </summary>
	public structForms[] sprSubstrT;
	public structForms[] sprSubstrB;
	public structCoreSprites[] sprForm1Core;
	public structCoreSprites[] sprForm2Core;
	public structCoreSprites[] sprForm3Core;
	public structForms[] sprAnimForeLimbsForm3;
	public structForms[] sprAnimHindLimbsForm3;
	public structForms[] sprAnimCoreForm3;

	/// <summary>
	/// Indexed as [form - 1, slot, value]. Values 0–2 are the local position and 3–5 the local
	/// scale. Slot 0 is the single-core layout. Slots 1 and 2 are the two cores of the dual layout.
	/// For example, form 2 dual puts core 1 at (0.021, 0.647, 1.0) scaled to 0.4.
	/// </summary>
	private float[,,] posCores = new float[,,] {
		{ { 0.0f, 0.641f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.0f, 0.641f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.0f, 0.641f, 0.2f, 0.0f, 0.0f, 0.0f } },
		{ { 0.021f, 0.647f, 1.0f, 1.0f, 1.0f, 1.0f }, { 0.021f, 0.647f, 1.0f, 0.4f, 0.4f, 0.4f }, { 0.021f, 0.647f, 1.0f, 0.4f, 0.4f, 0.4f } },
		{ { 0.027f, 0.647f, 0.2f, 1.0f, 1.0f, 1.0f }, { 0.027f, 0.647f, 0.2f, 0.55f, 0.55f, 0.55f }, { 0.027f, 0.647f, 0.2f, 0.0f, 0.0f, 0.0f } }
	};

	public static SkinController Link { get; private set; }
	private void Awake() {
		// If several instances exist, the last one to wake replaces the others.
		Link = this;
	}

	public void changeSkin(GameObject objMonster, int kit_body_type, int kit_body_view, int kit_substr, int kit_core) {
		SpriteRenderer bodySprite = null;
		SpriteRenderer[] substrSprite = null;
		SpriteRenderer[] coresSprite = null;

		// Player and MenuMonster take their renderers from shared GameLogic controllers, not from
		// objMonster itself. Any other tag leaves everything unchanged.
		if (objMonster.tag == "Player") {
			bodySprite = GameLogic.LinkOnObj.plController.sprBody;
			substrSprite = GameLogic.LinkOnObj.plController.sprSubstr;
			coresSprite = GameLogic.LinkOnObj.plController.sprCores;
		} else if(objMonster.tag == "Enemy") {
			EnemyController ec = objMonster.GetComponent<EnemyController>();
			bodySprite = ec.sprBody;
			substrSprite = ec.sprSubstr;
			coresSprite = ec.sprCores;
		} else if (objMonster.tag == "MenuMonster") {
			bodySprite = GameLogic.LinkOnObj.menuMonsterController.sprBody;
			substrSprite = GameLogic.LinkOnObj.menuMonsterController.sprSubstr;
			coresSprite = GameLogic.LinkOnObj.menuMonsterController.sprCores;
		} else {
			return;
		}

		// Заменяем спрайты на нужные


		// Смена спрайтов формы, если kit_body_type выше 0
		if (kit_body_type > 0 && kit_body_view > 0 && kit_body_view <= sprBody[kit_body_type - 1].sprElement.Length)
			bodySprite.sprite = sprBody[kit_body_type - 1].sprElement[kit_body_view-1];

		// Смена спрайтов сустрата форм, если kit_substr выше 0
		if (kit_body_type > 0 && kit_substr > 0 && kit_substr <= sprSubstrT[kit_body_type - 1].sprElement.Length) {
			substrSprite[0].sprite = sprSubstrT[kit_body_type - 1].sprElement[kit_substr - 1];
			substrSprite[1].sprite = sprSubstrT[kit_body_type - 1].sprElement[kit_substr - 1];
		}
		if (kit_body_type > 0 && kit_substr > 0 && kit_substr <= sprSubstrB[kit_body_type - 1].sprElement.Length) {
			substrSprite[4].sprite = sprSubstrB[kit_body_type - 1].sprElement[kit_substr - 1];
			substrSprite[5].sprite = sprSubstrB[kit_body_type - 1].sprElement[kit_substr - 1];
		}

		// Задаём позицию спрайтам субстратов, ног и ядра
		if (kit_body_type == 1) {
			substrSprite[0].transform.localPosition = new Vector3(-0.366f, 0.1f, -0.2f);
			substrSprite[4].transform.localPosition = new Vector3(-0.27f, -0.525f, -0.2f);
		} else if (kit_body_type == 2) {
			substrSprite[0].transform.localPosition = new Vector3(-0.35f, 0.31f, -0.2f);
			substrSprite[4].transform.localPosition = new Vector3(-0.19f, -0.298f, -0.2f);
		} else if (kit_body_type == 3) {
			substrSprite[0].transform.localPosition = new Vector3(-0.299f, 0.594f, -0.2f);
			substrSprite[4].transform.localPosition = new Vector3(-0.298f, -0.203f, -0.2f);
		}
		// Right-hand renderers 1, 3 and 5 copy their left partner with x negated. For example,
		// form 1 puts renderer 0 at x -0.366, so renderer 1 goes to 0.366. Pair 2/3 mirrors
		// whatever renderer 2 already holds.
		substrSprite[1].transform.localPosition = new Vector3(substrSprite[0].transform.localPosition.x * -1, substrSprite[0].transform.localPosition.y, substrSprite[0].transform.localPosition.z);
		substrSprite[3].transform.localPosition = new Vector3(substrSprite[2].transform.localPosition.x * -1, substrSprite[2].transform.localPosition.y, substrSprite[2].transform.localPosition.z);
		substrSprite[5].transform.localPosition = new Vector3(substrSprite[4].transform.localPosition.x * -1, substrSprite[4].transform.localPosition.y, substrSprite[4].transform.localPosition.z);

		// Ставим спрайт ядра на тело
		// Меняем расположения, если меняется тип формы
		if (kit_core > 0) {
			bool isDual = false;
			switch (kit_body_type) {
			case 1:
				// If kit_core is past the end of the list, a random core is picked instead.
				// Random.Range with int arguments excludes the maximum, so a list of 4 with
				// kit_core 9 yields 1–4. The new value only lives inside this call.
				if (kit_core > sprForm1Core.Length)
					kit_core = UnityEngine.Random.Range(1, sprForm1Core.Length + 1);
				for (int i = 0; i < coresSprite.Length; i++) {
					coresSprite[i].sprite = sprForm1Core[kit_core - 1].sprCore;
					isDual = sprForm1Core[kit_core - 1].isDual;
				}
				break;
			case 2:
				if (kit_core > sprForm2Core.Length)
					kit_core = UnityEngine.Random.Range(1, sprForm2Core.Length + 1);
				for (int i = 0; i < coresSprite.Length; i++) {
					coresSprite[i].sprite = sprForm2Core[kit_core - 1].sprCore;
					isDual = sprForm2Core[kit_core - 1].isDual;
				}
				break;
			case 3:
				if (kit_core > sprForm3Core.Length)
					kit_core = UnityEngine.Random.Range(1, sprForm3Core.Length + 1);
				for (int i = 0; i < coresSprite.Length; i++) {
					coresSprite[i].sprite = sprForm3Core[kit_core - 1].sprCore;
					isDual = sprForm3Core[kit_core - 1].isDual;
				}
				break;
			// For other form numbers the sprites stay as they are and isDual stays false.
			default:
				break;
			}
			if (isDual) {
				// Core renderer i reads slot i + 1, so renderer 0 uses slot 1 and renderer 1 uses
				// slot 2.
				for (int i = 0; i < coresSprite.Length; i++) {
					coresSprite[i].transform.localPosition = new Vector3(posCores[kit_body_type-1, i+1, 0], posCores[kit_body_type - 1, i + 1, 1], posCores[kit_body_type - 1, i + 1, 2]);
					coresSprite[i].transform.localScale = new Vector3(posCores[kit_body_type - 1, i + 1, 3], posCores[kit_body_type - 1, i + 1, 4], posCores[kit_body_type - 1, i + 1, 5]);
				}
			}
			else if (kit_body_type > 0) {
				// Form numbers above 3 would index outside posCores here.
				coresSprite[0].transform.localPosition = new Vector3(posCores[kit_body_type-1, 0, 0], posCores[kit_body_type - 1, 0, 1], posCores[kit_body_type - 1, 0, 2]);
				coresSprite[0].transform.localScale = new Vector3(posCores[kit_body_type - 1, 0, 3], posCores[kit_body_type - 1, 0, 4], posCores[kit_body_type - 1, 0, 5]);
				// The single layout hides the second core by giving it zero scale. The dual layout
				// sets its scale again from slot 2. Form 1's slot 2 scale is 0, so that form's
				// second core stays hidden either way.
				coresSprite[1].transform.localScale = new Vector3(0, 0, 0);
			}
		}

	}

}

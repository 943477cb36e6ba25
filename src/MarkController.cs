/*
 * Runs a star-rating dialog. showMarkMenu resets the stars and disables OK, and clickOnStar fills
 * stars up to the chosen one and stores the choice in PlayerPrefs. clickOnButMark then uses that
 * choice, showing a feedback sub-menu for low marks or opening the app's store page for high ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarkController : MonoBehaviour {

	public GameObject subMenuMark, subMenuGive, subMenuCallBack;
	[Space(10)]
	public Image[] objStar;
	public Sprite[] sprStar;
	public Button objButOk;

	/// <summary>
	/// A static handle, set in Awake, that other code uses to reach the dialog.
	/// </summary>
	public static MarkController Link;

	void Awake(){
		Link = this;
	}

	void Start(){
		subMenuMark.SetActive(false);
	}

	public void showMarkMenu(){
		for (int i = 0; i < objStar.Length; i++){
			objStar[i].sprite = sprStar[0];
		}
		objButOk.interactable = false;

		subMenuMark.SetActive(true);

		subMenuGive.SetActive(true);
		subMenuCallBack.SetActive(false);
	}

	public void clickOnStar(int starID){
		for (int i = 0; i < objStar.Length; i++){
			// starID is 0-based, so choosing 2 fills elements 0 to 2 and empties the rest.
			if (i > starID)
				objStar[i].sprite = sprStar[0];
			else
				objStar[i].sprite = sprStar[1];
		}
		objButOk.interactable = true;
		
		PlayerPrefs.SetInt("Temp_Star",starID);
	}

	public void clickOnButMark(){
		subMenuMark.SetActive(false);
	
		if (!PlayerPrefs.HasKey("Temp_Star"))
			return;

		// Converts the choice to a mark from 1 to 5; marks 1 to 3 show the feedback sub-menu,
		// while 4 and 5 open the store page.
		int thisMark = PlayerPrefs.GetInt("Temp_Star")+1;
		PlayerPrefs.DeleteKey("Temp_Star");

		if (thisMark < 4){
			subMenuMark.SetActive(true);

			subMenuGive.SetActive(false);
			subMenuCallBack.SetActive(true);
		}
		else{
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
		}

		// Set after either outcome. If no star was chosen, the method returns earlier and skips
		// this.
		PlayerPrefs.SetInt("Data_RateShowCount", 999);
	}

	public void clickOnButClose(){
		subMenuMark.SetActive(false);
		subMenuGive.SetActive(false);
		subMenuCallBack.SetActive(false);
	}
}

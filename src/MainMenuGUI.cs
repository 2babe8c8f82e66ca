using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu windows; MainMenu calls each Window_* method once to open its window and once to close
/// it. Indices: 0 main menu, 1 dog creation, 2 loading, 3 new-dog warning, 4 settings, 5 quit
/// question, 6 gender, 7 colour, 8 name, 9 Continue button, 10 breed, 11 no-name warning, 12 reward
/// button.
/// </summary>
public class MainMenuGUI : MonoBehaviour {
	public GameObject[] window;
	public Text[] label;
	public Image adRays;
	public InputField nameInputField;

	public void Window_Dog_Creation(){
		Flip(1);
	}

	public void Window_Loading(){
		Flip(2);
	}

	public void Window_New_Dog_Warning(){
		Flip(3);
	}

	public void Window_Settings(){
		Flip(4);
	}

	public void Window_Ask_Quit(){
		Flip(5);
	}

	public void Window_Gender(){
		Flip(6);
	}

	public void Window_Colour(){
		Flip(7);
	}

	public void Window_Name(){
		Flip(8);
	}

	public void Window_Breed(){
		Flip(10);
	}

	public void Window_NoName_Warning(){
		Flip(11);
	}

	void Flip(int i){
		window[i].SetActive(!window[i].activeSelf);
	}
}

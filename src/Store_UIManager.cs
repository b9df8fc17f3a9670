/*
 * Back returns to the index scene when G_Communication.strFrom is "index". Otherwise it destroys
 * the G_SoundManger object and loads the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Store_UIManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void OnBack()
    {
        if(G_Communication.strFrom == "index")
        {
            SceneManager.LoadScene("IndexScene");
        }
        else
        {
            Destroy(GameObject.Find("G_SoundManger"));
            SceneManager.LoadScene("MainScene");
        }
    }
	
}

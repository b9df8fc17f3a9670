/*
 * Handles the title-screen buttons: a press shrinks the parent's first child to 80 and a release
 * restores 100, then the pressed object's name picks the action.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Index_Btn : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        transform.parent.GetChild(0).localScale = new Vector3(80, 80, 80);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        transform.parent.GetChild(0).localScale = new Vector3(100, 100, 100);

        // BtnStart only raises the flag that lets the preloaded main scene activate; Store and
        // Exhibition record "index" as where they came from.
        if (eventData.pointerPress.name == "BtnStart")
        {
            Index_UIManager.m_bStart = true;
        }
        else if (eventData.pointerPress.name == "BtnStore")
        {
            G_Communication.strFrom = "index";
            SceneManager.LoadScene("StoreScene");
        }
        else if (eventData.pointerPress.name == "BtnExhibition")
        {
            G_Communication.strFrom = "index";
            SceneManager.LoadScene("CollectScene");
        }
        else if (eventData.pointerPress.name == "BtnExit")
        {
            Application.Quit();
        }
    }
}

/*
 * Drives the options panel. Start paints the sound and vibration buttons from the flags on
 * G_SoundManager; each toggle flips its flag, repaints its button and saves both flags together
 * through Acv_SaveManager.SaveConfig. The two repaint methods load the on/off sprite from
 * Imgs/Option and set the button label and its alignment.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Main_Option : MonoBehaviour {

    private void Start() {
        ReflushSound();
        ReflushVibration();
    }

    /// <summary>
    /// 返回
    /// </summary>
    public void OnBack() {
        Main_UIManager._inst.ShowOption(false);
    }

    /// <summary>
    /// 设置Btn启用
    /// </summary>
    public void EnableForOption() {
        Main_UIManager._inst.EnableForOption(true);
        // 关掉option mask
        GameObject goMask = GameObject.Find("Canvas/Panel_Option_Mask");
        goMask.SetActive(false);
    }

    /// <summary>
    /// 点击sound
    /// </summary>
    public void OnSound() {
        G_SoundManager._Inst.m_bSound = !G_SoundManager._Inst.m_bSound;
        ReflushSound();
        // 保存设置
        Acv_Config config = new Acv_Config {
            bSound = G_SoundManager._Inst.m_bSound,
            bVibration = G_SoundManager._Inst.m_bVibration
        };
        // Both flags are written each time, so the stored config holds the current pair.
        Acv_SaveManager.SaveConfig(config);
    }

    /// <summary>
    /// 点击vibration
    /// </summary>
    public void OnVibration() {
        G_SoundManager._Inst.m_bVibration = !G_SoundManager._Inst.m_bVibration;
        ReflushVibration();
        // 保存设置
        Acv_Config config = new Acv_Config {
            bSound = G_SoundManager._Inst.m_bSound,
            bVibration = G_SoundManager._Inst.m_bVibration
        };
        Acv_SaveManager.SaveConfig(config);
    }

    /// <summary>
    /// 刷新sound
    /// </summary>
    private void ReflushSound() {
        // Defaults to off and switches to on only when the flag is set; the name picks both sprite
        // and label.
        string imgName = "off";
        if (G_SoundManager._Inst.m_bSound) {
            imgName = "on";
        }
        Sprite sp = Resources.Load<Sprite>("Imgs/Option/" + imgName);
        GameObject go = GameObject.Find("Canvas/Panel_Option/Frame/Sound/Btn");
        go.GetComponent<Image>().overrideSprite = sp;
        if (imgName == "on") {
            // On places the label on the right, off on the left.
            go.transform.Find("Text").GetComponent<Text>().text = "开";
            go.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleRight;
        } else {
            go.transform.Find("Text").GetComponent<Text>().text = "关";
            go.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        }
    }

    /// <summary>
    /// 刷新vibration
    /// </summary>
    private void ReflushVibration() {
        string imgName = "off";
        if (G_SoundManager._Inst.m_bVibration) {
            imgName = "on";
        }
        Sprite sp = Resources.Load<Sprite>("Imgs/Option/" + imgName);
        GameObject go = GameObject.Find("Canvas/Panel_Option/Frame/Vibration/Btn");
        go.GetComponent<Image>().overrideSprite = sp;
        if (imgName == "on") {
            go.transform.Find("Text").GetComponent<Text>().text = "开";
            go.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleRight;
        } else {
            go.transform.Find("Text").GetComponent<Text>().text = "关";
            go.transform.Find("Text").GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
        }
    }
}

/*
 * Shows a yes/no question whose text and actions depend on a popup type code, then carries out the
 * chosen answer. setExtraValue stores the type and sets the localized text; OnClick (confirm) and
 * close (cancel) both switch on that stored type, so it must be set before either runs. Confirming
 * opens a shop or currency popup, records a loss and leaves, resumes a stage from a checksummed
 * temp file, or deletes the temp save for the current game mode and changes scene. Cancelling a
 * continue prompt discards that prompt's temp save and changes scene; other types fall back to the
 * base close.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ChoicePopup : UIScreen {
    /// <summary>
    /// Values cross the UI layer as ints through setExtraValue, so their order matters; NONE is 0.
    /// </summary>
    public enum CHOICE_POPUP_TYPE
    {
        NONE,
        PURCHASE_DIAMOND,
        PURCHASE_GOLD,
        PURCHASE_DIAMOND_INGAME,
        PURCHASE_GOLD_INGAME,
        QUIT_INGAME,
        CONTINUE_STAGE,
        CONTINUE_OFFLINE,
        GOTO_MAIN,
        RETRY
    };

    /// <summary>
    /// Starts as NONE, the enum's zero value, until setExtraValue stores another value; passing
    /// NONE later keeps the previous type.
    /// </summary>
    private CHOICE_POPUP_TYPE _popupType;

    [SerializeField]
    private Text _descriptionText = null;

    void OnEnable() {
    }

    /// <summary>
    /// Pairs of types share one text, for example both diamond purchase types. An int outside the
    /// enum is still stored but matches no case, so the text stays as it was.
    /// </summary>
    public override void setExtraValue(int extraValue) {
        if (extraValue == (int)CHOICE_POPUP_TYPE.NONE)
            return;

        _popupType = (CHOICE_POPUP_TYPE)extraValue;
        switch (_popupType) {
            case CHOICE_POPUP_TYPE.PURCHASE_DIAMOND:
            case CHOICE_POPUP_TYPE.PURCHASE_DIAMOND_INGAME:
                _descriptionText.text = XmlLocalization.GetValue(XmlLocalization.Key.CHOICE_PURCHASE_DIAMOND);
                break;
            case CHOICE_POPUP_TYPE.PURCHASE_GOLD:
            case CHOICE_POPUP_TYPE.PURCHASE_GOLD_INGAME:
                _descriptionText.text = XmlLocalization.GetValue(XmlLocalization.Key.CHOICE_PURCHASE_GOLD);
                break;
            case CHOICE_POPUP_TYPE.QUIT_INGAME:
                _descriptionText.text = XmlLocalization.GetValue(XmlLocalization.Key.CHOICE_QUIT_GAME);
                break;
            case CHOICE_POPUP_TYPE.CONTINUE_STAGE:
            case CHOICE_POPUP_TYPE.CONTINUE_OFFLINE:
                _descriptionText.text = XmlLocalization.GetValue(XmlLocalization.Key.CHOICE_CONTINUE_GAME);
                break;
            case CHOICE_POPUP_TYPE.GOTO_MAIN:
                _descriptionText.text = XmlLocalization.GetValue(XmlLocalization.Key.CHOICE_GOTO_MAIN_MULTIGAME);
                break;
            case CHOICE_POPUP_TYPE.RETRY:
                _descriptionText.text = XmlLocalization.GetValue(XmlLocalization.Key.CHOICE_RETRY);
                break;
        }
    }

    /// <summary>
    /// Purchase cases call the overridden close, which reaches base.close through its default case,
    /// so the button sound is played twice on those paths.
    /// </summary>
    public void OnClick() {
        SoundManager.PlaySound(_soundButton, 1f);

        string path = null;
        print(_popupType);
        switch (_popupType) {
            // Covers NONE and any value with no case of its own.
            default:
                close();
                break;
            case CHOICE_POPUP_TYPE.PURCHASE_DIAMOND:
                close();
                UIManager.Instance.showPopup("ShopPopup", (int)ShopPopup.SHOP_CATEGORY_TYPE.DIAMOND, true);
                break;
            case CHOICE_POPUP_TYPE.PURCHASE_GOLD:
                close();
                UIManager.Instance.showPopup("ShopPopup", (int)ShopPopup.SHOP_CATEGORY_TYPE.GOLD, true);
                break;
            case CHOICE_POPUP_TYPE.PURCHASE_DIAMOND_INGAME:
                close();
                UIManager.Instance.showPopup("DiamondPopup", (int)DiamondPopup.DIAMOND_TYPE.INGAME, true);
                break;
            case CHOICE_POPUP_TYPE.PURCHASE_GOLD_INGAME:
                close();
                UIManager.Instance.showPopup("GoldPopup", (int)GoldPopup.GOLD_TYPE.INGAME, true);
                break;
            case CHOICE_POPUP_TYPE.QUIT_INGAME:
                // The loss is counted before the coroutine starts, so it is recorded even though
                // the scene change may be delayed.
                PlayerInfo.Instance.lose++;
                StartCoroutine(gotoMainWithAdmob());
                break;
            case CHOICE_POPUP_TYPE.CONTINUE_STAGE:
                // FileMode.Open throws if temp_stage.dat does not exist, and nothing here catches
                // it.
                path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
                FileStream fs = new FileStream(path, FileMode.Open);
                BinaryReader reader = new BinaryReader(fs);

                // A file shorter than 4 bytes gives length 0 and an empty payload. ReadBytes
                // returns fewer bytes than asked if the stream ends early.
                int length = fs.Length >= 4 ? reader.ReadInt32() : 0;
                byte[] bytes = reader.ReadBytes(length);
                // The file layout is a 32-bit payload length, the payload bytes, then a 64-bit
                // checksum, read in that order. A file cut short before its checksum reads -1, so
                // it fails the check below.
                long CheckSum = fs.Length - fs.Position >= 8 ? reader.ReadInt64() : -1;

                reader.Close();
                fs.Close();

                // The checksum is the plain sum of payload bytes. For level 5 and a bonus flag of
                // true the payload is 05 00 00 00 01, summing to 6, so the stored value must be 6.
                long sum = 0;
                for (int i = 0; i < bytes.Length; ++i)
                {
                    sum += bytes[i];
                }
                // On mismatch the file is left on disk, the popup is not closed, and break leaves
                // the switch before any payload is read.
                if (CheckSum != sum)
                {
                    Debug.LogError("data invalied");
                    UIManager.Instance.changeScene("StageScene");
                    break;
                }


                // The payload is read as an int level followed by a one-byte bool, matching that
                // write order; a payload shorter than 5 bytes throws here.
                MemoryStream ms = new MemoryStream(bytes);
                reader = new BinaryReader(ms);

                PlayerInfo.Instance.level = reader.ReadInt32();
                GameManager.Instance.isBonusStage = reader.ReadBoolean();

                reader.Close();
                ms.Close();

                // The scene is chosen from the flag just restored, not from the current game mode.
                if (GameManager.Instance.isBonusStage)
                {
                    UIManager.Instance.changeScene("BonusScene");
                }
                else
                {
                    UIManager.Instance.changeScene("GameScene");
                }
                break;
            case CHOICE_POPUP_TYPE.CONTINUE_OFFLINE:
                // No temp file is read or deleted on this path.
                UIManager.Instance.changeScene("GameScene");
                break;
            case CHOICE_POPUP_TYPE.GOTO_MAIN:

                // The temp save for the current mode is deleted before returning to the main flow.
                if (GameManager.Instance.gameMode == GameManager.GameModeType.STAGE)
                {
                    path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
                }
                else if (GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE)
                {
                    path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_offline.dat");

                }
                // In modes other than STAGE and OFFLINE the path stays null, and File.Exists
                // returns false for null, so nothing is deleted.
                if (File.Exists(path))
                    File.Delete(path);
                StartCoroutine(gotoMainWithAdmob());
                break;
            case CHOICE_POPUP_TYPE.RETRY:
                StartCoroutine(retryWithAdmob());
                break;
        }
    }

    /// <summary>
    /// STAGE mode switches to StageScene at once with no wait; every other mode waits 0.4 seconds,
    /// then loads MainScene.
    /// </summary>
    private IEnumerator gotoMainWithAdmob() {
        if (GameManager.Instance.gameMode == GameManager.GameModeType.STAGE)
        {
            UIManager.Instance.changeScene("StageScene");
        }
        else
        {

            // Outside STAGE mode the scene change waits in real time, so a paused timeScale does
            // not stall it.
            yield return new WaitForSecondsRealtime(0.4f);
            UIManager.Instance.changeScene("MainScene");
        }
        yield break;
    }

    private IEnumerator retryWithAdmob()
    {
        if(UnityEngine.Random.Range(0, 2) == 0)
        {

        }
        // The 0.4-second real-time wait runs before every retry, whatever the mode.
        yield return new WaitForSecondsRealtime(0.4f);
        // PIN_100 reloads BonusScene and deletes no temp file.
        if (GameManager.Instance.gameMode == GameManager.GameModeType.PIN_100)
        {
            UIManager.Instance.changeScene("BonusScene");
        }
        else
        {
            string path = null;
            if (GameManager.Instance.gameMode == GameManager.GameModeType.STAGE)
            {
                path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
            }
            else if (GameManager.Instance.gameMode == GameManager.GameModeType.OFFLINE)
            {
                path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_offline.dat");

            }
            // The same null path rule applies here. Only the STAGE and OFFLINE temp saves are
            // removed before restarting.
            if (File.Exists(path))
                File.Delete(path);
            UIManager.Instance.changeScene("GameScene");
        }
        yield break;
    }
    /// <summary>
    /// Runs both when the user cancels and when OnClick calls it for the purchase and default
    /// paths; it plays the button sound itself.
    /// </summary>
    public override void close()
    {
        SoundManager.PlaySound(_soundButton, 1f);

        switch (_popupType)
        {
            // The continue types change scene instead of calling base.close.
            case CHOICE_POPUP_TYPE.CONTINUE_STAGE:
                // 취소를 눌렀다면 문제의 스테이지의 데이터를 삭제한다.
                string path = string.Format("{0}{1}", Application.persistentDataPath, "/temp_stage.dat");
                if (File.Exists(path))
                    File.Delete(path);
                UIManager.Instance.changeScene("StageScene");
                break;
            case CHOICE_POPUP_TYPE.CONTINUE_OFFLINE:
                // 취소를 눌렀다면 문제의 스테이지의 데이터를 삭제한다.
                string path2 = string.Format("{0}{1}", Application.persistentDataPath, "/temp_offline.dat");
                if (File.Exists(path2))
                    File.Delete(path2);
                // Cancelling an offline continue also loads GameScene, as confirming does; the
                // difference is that temp_offline.dat is gone.
                UIManager.Instance.changeScene("GameScene");
                break;
            // Listed apart from default but handled identically.
            case CHOICE_POPUP_TYPE.GOTO_MAIN:
            case CHOICE_POPUP_TYPE.RETRY:
                base.close();
                break;
            default:
                base.close();
                break;
        }
    }
}

/*
 * Keeps tutorial progress and one-time markers in PlayerPrefs, and holds static flags that any
 * script can read without an instance. The methods read and write the "Tutorial", "FirstEnemy" and
 * "OpFinish" keys, while changeEffectFlg and newItemFlgOn set the shared statics.
 */
using UnityEngine;

/*****************************************************************************
概　要：ゲーム全体の管理/ステータスなどを
注意点：
*****************************************************************************/
public class GameStatusMng : MonoBehaviour {
    // ====== static オブジェクト ======
    public bool GSMNGPause()
    {
        // A missing key or a value from 0 to 7 counts as the tutorial still running. Only 8 or
        // more returns false.
        if(PlayerPrefs.GetInt("Tutorial") <= 7 || !PlayerPrefs.HasKey("Tutorial"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    // メイン&エンディングプレイフラグ
    public static bool bMainPlayFlg = false;
    // ショップ起動フラグ
    public static bool bShopActiveFlg;
    // ステータス起動フラグ
    public static bool bStatusActiveFlg;
    // エフェクト表示フラグ
    public static bool bEffectNowFlg;
    // 新アイテムフラグ
    public static bool bNewItemFlg;
    // ストーリー起動フラグ
    public static bool bStoryActiveFlg;
    // チュートリアル終了フラグ
    public static bool bTutorialDoneFlg;

    // ==============================

    // バグ回収用
    public void setPPTutorial(int tutoNo = 0)
    {
        // Only the values 1 to 8 are written. Any other number returns before PlayerPrefs.Save, so
        // nothing is stored.
        switch(tutoNo){
            case 1:
                PlayerPrefs.SetInt("Tutorial", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("Tutorial", 2);
                break;
            case 3:
                PlayerPrefs.SetInt("Tutorial", 3);
                break;
            case 4:
                PlayerPrefs.SetInt("Tutorial", 4);
                break;
            case 5:
                PlayerPrefs.SetInt("Tutorial", 5);
                break;
            case 6:
                PlayerPrefs.SetInt("Tutorial", 6);
                break;
            case 7:
                PlayerPrefs.SetInt("Tutorial", 7);
                break;
            case 8:
                PlayerPrefs.SetInt("Tutorial", 8);
                break;
            default:
                return;
        }
        PlayerPrefs.Save();
    }

    public void setFirstEnemy()
    {
        // Unlike setPPTutorial, this does not call PlayerPrefs.Save.
        PlayerPrefs.SetInt("FirstEnemy", 1);
    }

    public int getPPTutorial() {
        // Returns 0 when the key has never been set.
        return PlayerPrefs.GetInt("Tutorial");
    }

    public bool getFirstEnemy() {
        // Defaults to 0, so this stays false until setFirstEnemy has stored 1.
        if (PlayerPrefs.GetInt("FirstEnemy", 0) == 1) {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void changeEffectFlg(bool Flg)
    {
        // bEffectNowFlg is static, so one call changes the flag for every reader.
        bEffectNowFlg = Flg;
    }

    public void finishOP()
    {
        // Like setFirstEnemy, this writes without calling PlayerPrefs.Save.
        PlayerPrefs.SetInt("OpFinish", 1);
    }

    // 新アイテム取得フラグオン
    public void newItemFlgOn()
    {
        bNewItemFlg = true;
    }
}

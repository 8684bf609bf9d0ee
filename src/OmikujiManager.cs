/*
 * Shows a fortune prefab under the game's main panel with a random result sprite of omikuji1 to
 * omikuji5. It records the fortune time in GameDataMng, removes the prefab after 3 seconds and
 * resumes the BGM through GameManager. Needs GameManager and GameDataMng on the same object.
 */
using UnityEngine;
using MyLibrary;

//--おみくじ（動画視聴の報酬）--//
public class OmikujiManager : MonoBehaviour
{
    private GameObject goOmikuji;

    public void showOmikuji()
    {
        GameManager gameManagerObj = GetComponent<GameManager>();
        goOmikuji = MyMethod._ObjectInstanceStartRetrun("Prefabs/Omikuji/Omikuji", gameManagerObj.goUIPanel.transform);
        //結果は omikuji1～omikuji5 のどれか
        goOmikuji.transform.FindChild("Result").GetComponent<UISprite>().spriteName = "omikuji" + Random.Range(1, 6);
        GetComponent<GameDataMng>().setOmikujiTime();
        // Destroy with a delay only schedules it; the method carries on at once.
        Destroy(goOmikuji, 3f);
        //動画で止めたBGMを戻す（妖精の報酬と同じ）
        gameManagerObj.PlayBGM();
    }
}

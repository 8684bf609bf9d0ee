/*
 * Variant of the face switcher that adds a crossfade: a second UISprite behind the face shows the
 * previous face's first frame, and a TweenAlpha fades it out. SwitchFace resolves both the new key
 * and the previous key to C_Face indices. Faces with several sprite names go to the looping blink
 * coroutine, while single-frame faces go through the two-argument SwitchSprite crossfade. Both
 * sprites and the tween are assigned in the inspector rather than looked up.
 */
using UnityEngine;
using System.Collections;

public class CharaFaceChange_2 : MonoBehaviour
{
    [SerializeField]
    private ClassFaceName[] C_Face;         //表情用クラス
    private int FaceIndex;                  //キャラクター表情番号
    private string FaceType;                //現在の表情識別
    [SerializeField]
    private UISprite uisCharaFace;          //キャラクター画像用表示用
    [SerializeField]
    private UISprite uisCharaBackFace;      //キャラクター背面画像用表示用

    [SerializeField]
    private TweenAlpha TwACharaBackFace;    //背面フェードアウトTween

    void Awake()
    {
    }

    void OnDestroy()
    {
        for (int i = 0; i < C_Face.Length; i++)
        {
            C_Face[i] = null;
        }
        uisCharaFace = null;
    }




    /// <summary>
    /// Used only by the blink coroutine; it swaps the front sprite without any crossfade.
    /// </summary>
    void SwitchSprite(int No)
    {
        if (null != uisCharaFace)
        {
            //表示画像の変更
            uisCharaFace.spriteName = C_Face[FaceIndex].stSpriteName[No];
        }
    }

    /// <summary>
    /// Both arguments are C_Face indices, and only frame 0 of each is used. The tween is reset
    /// before the back sprite is re-enabled, so a fade left part-way by an earlier switch starts
    /// over from the beginning.
    /// </summary>
    void SwitchSprite(int NawNo, int BeforNo)
    {
        if (null != uisCharaFace && null != uisCharaBackFace)
        {
            //Tweenリセット
            TwACharaBackFace.ResetToBeginning();
            //フェードアウト前背面を表示させておく
            uisCharaBackFace.enabled = true;
            //前の表示画像を背面へ
            uisCharaBackFace.spriteName = C_Face[BeforNo].stSpriteName[0];
            //表示画像の変更
            uisCharaFace.spriteName = C_Face[NawNo].stSpriteName[0];

            //フェードアウト
            TwACharaBackFace.PlayForward();
        }
    }

    public void TweenAlphaEnd()
    {
    }

    int ReturnFaceNo(string FaceName)
    {
        int No;

        switch (FaceName)
        {
            case "Ft_01": No = (int)emCFace.Ft_01; break;           //真面目
            case "Ft_02": No = (int)emCFace.Ft_02; break;           //照れ
            case "Ft_03": No = (int)emCFace.Ft_03; break;           //ちょい照れ
            case "Ft_04": No = (int)emCFace.Ft_04; break;           //口開き
            case "Ft_05": No = (int)emCFace.Ft_05; break;           //笑顔
            case "Ft_06": No = (int)emCFace.Ft_06; break;           //怒り
            case "Ft_07": No = (int)emCFace.Ft_07; break;           //怒り２
            case "Ft_08": No = (int)emCFace.Ft_08; break;           //びっくり
            case "Ft_09": No = (int)emCFace.Ft_09; break;           //目つむり
            case "Ft_10": No = (int)emCFace.Ft_10; break;           //笑顔
            default: No = (int)emCFace.Ft_01; break;           //通常
        }
        return (No);
    }


    IEnumerator MabatakiAnime()
    {
        // Always 1, since the int Random.Range excludes its maximum.
        int X = Random.Range(1, 2);
        float WaitTime = 0.08f;

        // Read once per run; a face change stops and restarts the coroutine, so this length
        // matches the current FaceIndex for the whole sequence.
        int IndexLength = C_Face[FaceIndex].stSpriteName.Length;


        SwitchSprite(0);
        yield return new WaitForSeconds(X);


        for (int i = 1; i < IndexLength; i++)
        {
            SwitchSprite(i);
            yield return new WaitForSeconds(WaitTime);
        }
        SwitchSprite(0);
        yield return new WaitForSeconds(WaitTime + 0.05f);//少しだけまばたきタイミングをずらす

        for (int i = 1; i < IndexLength; i++)
        {
            SwitchSprite(i);
            yield return new WaitForSeconds(WaitTime);
        }
        SwitchSprite(0);
        X = Random.Range(2, 4);
        yield return new WaitForSeconds(X);
        SwitchFace(FaceType);
    }


    public void SwitchFace(string F_Type)
    {
        //切り替え前の順番
        int NawNo = ReturnFaceNo(F_Type);
        // FaceType still holds the previous key here; on the first call it is null, which
        // ReturnFaceNo maps to Ft_01, so the back sprite starts with that face.
        int BeforNo = ReturnFaceNo(FaceType);

        FaceType = F_Type;   //現在の表情を格納
        FaceIndex = NawNo;   //表情切り替え後の順番を格納

        //アニメーションがあるかどうか
        if (C_Face[FaceIndex].stSpriteName.Length > 1)
        {//アニメーションがある
            StopCoroutine("MabatakiAnime");
            StartCoroutine("MabatakiAnime");
        }
        else
        {//アニメーションがない
            StopCoroutine("MabatakiAnime");
            SwitchSprite(NawNo, BeforNo);
        }

    }


    [System.Serializable]
    class ClassFaceName  //まばたき用クラス
    {
        public string[] stSpriteName;  //まばたきアニメーションの画像を設定する変数
    }
}

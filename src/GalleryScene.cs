/*
 * Drives the gallery screen. Awake connects to the object tagged "GameManager", sizes a lock array
 * and switches that manager into gallery mode. Start unlocks the final ending once the gallery is
 * complete, places a lock overlay over each ending whose "ED" key is still 0, and adds a back
 * button. OnDestroy removes those objects and restores the manager's flags. The talkTouch
 * coroutine plays an entry only if its saved key is set.
 */
using UnityEngine;
using System.Collections;




public class GalleryScene : MonoBehaviour
{

    private TalkingFrameManager GCtalkingframemanager;


    private GameObject[] goLock;
    private GameObject goBackBtn;
    private GameManager gameManagerObj;
    private GameDataMng gDM;
    [SerializeField]
    private TextAsset csvFile;
    public string[,] stLoadText;
    private string sTmpGalleryNo;
    private string voiceType = "ED";

    void Awake()
    {
        gameManagerObj = (GameObject.FindGameObjectWithTag("GameManager")).GetComponent<GameManager>();
        gDM = gameManagerObj.GetComponent<GameDataMng>();
        if (null != csvFile)
        {


        }

        gameManagerObj.GCtalkingframemanager = gameManagerObj.GetComponent<TalkingFrameManager>();

        // Sized one larger so ending numbers 1 to iGalleryNum index the array directly; slot 0
        // stays unused.
        goLock = new GameObject[gDM.iGalleryNum + 1];



        gameManagerObj.gDM.bGalleryFlg = true;
        gameManagerObj.bNonTapTimeAddFlg = false;
    }
    // Use this for initialization
    void Start()
    {
        //--ギャラリー解放判定--//
        if (gameManagerObj.galleryCompChk())
        {
            // Unlocks the final ending only once, and raises bTrueEDApFlg only on that first
            // unlock.
            if(PlayerPrefs.GetInt("ED" + gDM.iGalleryNum) == 0)
            {
                PlayerPrefs.SetInt("ED" + gDM.iGalleryNum, 1);
                PlayerPrefs.Save();

                gameManagerObj.bTrueEDApFlg = true;
            }
        }

        //--ロック表示--//

        for (int i = 1; i <= gDM.iGalleryNum; i++)
        {
            if(PlayerPrefs.GetInt("ED"+ i) == 0)
            {
                goLock[i] = Instantiate(Resources.Load("Prefabs/GalleryScene/Lock")) as GameObject;
                // Locks stack downward 110 units apart, starting at y = 260: ending 1 sits at 260
                // and ending 6 at -290.
                MyLibrary.MyMethod.setParrent(ref goLock[i], ref gameManagerObj.goGallery, Vector3.one, new Vector3(0, (260 - 110 * (i - 1)), 0), string.Empty);
            }
        }


        //--戻るボタンセット--//
        goBackBtn = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GalleryScene/BackBtn", gameManagerObj.goUIPanel.transform);
    }

    // Update is called once per frame
    void Update()
    {

    }





    IEnumerator talkTouch(int GalleryNo)
    {
        sTmpGalleryNo = GalleryNo.ToString();

        // Builds keys such as "iGalleryNo01" for entry 1; an unset key returns 0 and ends the
        // coroutine without sound.
        int iGalleyChk = PlayerPrefs.GetInt("iGalleryNo0" + sTmpGalleryNo);

        if (iGalleyChk == 0)
        {
            yield break;
        }

        AudioManager.instance._SE_Play("jewel", false);
        yield return new WaitForSeconds(1.5f);
        // After the 1.5 s wait, only entry 1 starts talking, using voiceType "ED"; other numbers
        // just finish.
        switch (GalleryNo)
        {
            case 1:
                {
                    gameManagerObj.GCtalkingframemanager.StartTalking(voiceType);
                    break;

                }
            default:
                {
                    break;
                }
        }

    }
    public IEnumerator EndTalking()
    {
        float fDelWaitTime = 1.5f;

        yield return new WaitForSeconds(fDelWaitTime);
        Resources.UnloadUnusedAssets();
    }










    void OnDestroy()
    {
        Destroy(goBackBtn);
        goBackBtn = null;
        // Repeats Start's check so that only slots holding a lock are destroyed.
        for (int i = 1; i <= gDM.iGalleryNum; i++)
        {
            if (PlayerPrefs.GetInt("ED" + i) == 0)
            {
                Destroy(goLock[i]);
                goLock[i] = null;
            }
        }

        // Undoes the gallery mode and the non-tap pause set in Awake.
        gameManagerObj.gDM.bGalleryFlg = false;
        gameManagerObj.bNonTapTimeAddFlg = true;


      
    }








}

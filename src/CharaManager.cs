/*
 * Plays the standing character's idle Animation clips by name and runs timed motion sequences on
 * parts owned by GameManager. Start finds GameManager by tag, queues a leg clip after 8 or 9
 * seconds and queues the hair clip right away. autoAnimationStart slides the body, restores part
 * positions, plays one chosen motion and queues the hair clip again; autoAnimationStop replays the
 * last chosen motion. AnimeName is shared state: playAnimation reads it when it runs, so each
 * delayed Invoke plays whatever name the field holds at that moment.
 */
using UnityEngine;
using System.Collections;

public class CharaManager : MonoBehaviour {

	private GameObject	masterObj;
	
	/** 値取得 **/
	private GameManager gameManagerObj;
	private GameObject goArmLeftWidget;
	private TweenRotation trArmLeftWidget;
	
	private GameObject goArmRightWidget;
	private TweenRotation trArmRightWidget;
	
	private GameObject goShoulerLeftWidget;
	private GameObject goShoulerRightWidget;
	
    [System.NonSerialized]
	public string 		AnimeName;			//アニメーション管理場所
	
	
	
	
	AnimationManager	AMngItem;			// アニメーションマネージャ
	AnimationManager	AMngMoveItem;		// アニメーションマネージャ
	
	/// <summary>
	/// Delay in seconds for the next queued Invoke. The LEG and LEGRIGHT motions leave it
	/// unchanged, so they reuse whatever the last assignment set.
	/// </summary>
	private float			fRandoNo;
	private string[]		paramArr;
	/// <summary>
	/// Motion chosen by the last autoAnimationStart, replayed by autoAnimationStop.
	/// </summary>
	private int				iTmpTargetNo;
	
	public	TweenScale		twsChast;
	public Animation	Am;


    void Start()
    {
        gameManagerObj = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		goArmLeftWidget = gameManagerObj.goCharaStand.transform.FindChild("Body-NoAnimation/ArmLeftWidget").gameObject;
		trArmLeftWidget = goArmLeftWidget.GetComponent<TweenRotation>();
		
		goArmRightWidget = gameManagerObj.goCharaStand.transform.FindChild("Body-NoAnimation/ArmRightWidget").gameObject;
		trArmRightWidget = goArmRightWidget.GetComponent<TweenRotation>();
		
        //CharaStand@Legは足の動作
        fRandoNo = Random.Range(8, 10);
        // The int Random.Range excludes its maximum, so fRandoNo above is 8 or 9 seconds.
        Invoke("playLegAnimation", fRandoNo);
		
		//CharaStand@Hairは髪の動作
		AnimeName = "CharaStand@Hair";
		Invoke("playAnimation", 0);
		
    }
	
	
	/* ======================================
	= メソッド名	: autoAnimationStart
	=========================================*/
	public IEnumerator autoAnimationStart(int iTargetNo){
        AnimeName = "CharaStand@BodySlide";
        playAnimation();
        yield return (new WaitForSeconds(1f));
        StopAnimation();
        // After the slide clip is stopped, parts are put back to the positions kept on
        // GameManager, so the next motion starts from the rest pose.
        gameManagerObj.goBody.transform.localPosition = gameManagerObj.v3Body;
        gameManagerObj.goHeadGroup.transform.localPosition = gameManagerObj.v3HeadGroupPos;
        gameManagerObj.goLegRightWidget.transform.localPosition = gameManagerObj.v3LegRightWidget;
        gameManagerObj.goLegLeftWidget.transform.localPosition = gameManagerObj.v3LegLeftWidget;
        //足の角度を初期化（アニメーション対策）
        gameManagerObj.goLegRightWidget.transform.localRotation = Quaternion.Euler(Vector3.zero);
        gameManagerObj.goLegLeftWidget.transform.localRotation = Quaternion.Euler(Vector3.zero);

        yield return (new WaitForSeconds(1f));

		iTmpTargetNo = iTargetNo;
		switch(iTargetNo){
			//左右で腕を上げるモーション
			case ConData.MOTION_ARM :
				// Random.Range(1,3) gives 1 or 2, so left and right are equally likely; the
				// coroutines are started on GameManager by name, so they run there.
				if(Random.Range(1,3) == 1){
					gameManagerObj.StartCoroutine("armLeftAnimation");
				}else{
					gameManagerObj.StartCoroutine("armRightAnimation");
				}

				fRandoNo = 3;
				break;
				//足踏み
			case ConData.MOTION_LEGRIGHT:
				StopAnimation();
				AnimeName = "CharaStand@LegRight";
				playAnimation();
				break;
				//顔
			case ConData.MOTION_FACE:
				StopAnimation();
				// 2 or 3 seconds before the hair clip is queued again.
				fRandoNo = Random.Range(2, 4);
				AnimeName = "CharaStand@Face";
				playAnimation();
				break;
			case ConData.MOTION_LEG:
				StopAnimation();
				AnimeName = "CharaStand@Leg";
				playAnimation();
				break;
			case ConData.MOTION_BODY:
				StopAnimation();
				fRandoNo = Random.Range(2, 4);
				AnimeName = "CharaStand@Body";
				playAnimation();
				break;
		}
		// The clip above already started synchronously, so resetting the name here only affects
		// the deferred hair call.
		AnimeName = "CharaStand@Hair";
		Invoke("playAnimation", fRandoNo);
	}
	
	public void sodeLeftAnimReset(){
		Debug.Log ("sodeLeftAnimReset");
		gameManagerObj.uisaSodeLeft.ResetToBeginning();
	}
	
	public void sodeRightAnimReset(){
		Debug.Log ("sodeRightAnimReset");
		gameManagerObj.uisaSodeRight.ResetToBeginning();
	}
	
	/* ======================================
	= メソッド名	: autoAnimationStop
	=========================================*/
	public void autoAnimationStop(){
		int iTargetNo = iTmpTargetNo;
		if(iTargetNo == ConData.MOTION_NONE){
			return;
		}

        switch (iTargetNo)
        {
            //左右で腕を上げるモーション
            case ConData.MOTION_ARM:
                if (Random.Range(1, 3) == 1)
                {
                    gameManagerObj.StartCoroutine("armLeftAnimation");
                }
                else
                {
                    gameManagerObj.StartCoroutine("armRightAnimation");
                }

                fRandoNo = 3;
                break;
            //足踏み
            case ConData.MOTION_LEGRIGHT:
                StopAnimation();
                AnimeName = "CharaStand@LegRight";
                playAnimation();
                break;
            //顔
            case ConData.MOTION_FACE:
                StopAnimation();
                fRandoNo = Random.Range(2, 4);
                AnimeName = "CharaStand@Face";
                playAnimation();
                break;
            case ConData.MOTION_LEG:
                StopAnimation();
                AnimeName = "CharaStand@Leg";
                playAnimation();
                break;
            case ConData.MOTION_BODY:
                StopAnimation();
                fRandoNo = Random.Range(2, 4);
                AnimeName = "CharaStand@Body";
                playAnimation();
                break;
        }
		AnimeName = "CharaStand@Hair";
        // Unlike autoAnimationStart, the hair delay is always re-rolled to 2 or 3 seconds here,
        // overriding the value the switch set.
        fRandoNo = Random.Range(2, 4);
		Invoke("playAnimation", fRandoNo);
	}

    public void StopAnimation()
    {
        Am.Stop();
    }

    public void playAnimation()
    {
        
        // The name must match a clip present on Am.
        Am.Play(AnimeName);
    }   

    //CharaStand@Legは足の動作（遅れて呼ばれるので名前はここで入れる）
    public void playLegAnimation()
    {
        AnimeName = "CharaStand@Leg";
        playAnimation();
    }

    void OnPress()
    {

    }
}

/*
 * Runs a seven-day daily sign-in panel whose progress is kept entirely in PlayerPrefs. Awake finds
 * the panel's child objects and wires its buttons. Start, and OnEnable until the once key exists,
 * call TimeInit. TimeInit compares the saved last sign-in date with now, clears the streak if it
 * is broken, and opens the panel on a new day. ShowSignWnd grays the days already taken and,
 * through InitSignInBtn, binds the two claim actions to the day on offer. Each claim calls
 * DoSignIn, which saves the new count and date, and then grants cash, either single or doubled, or
 * on day seven unlocks gun 2.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SignInManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the last SignInManager that woke.
	/// </summary>
	public static SignInManager Instance;
	private GameObject _signPanel;
	private Button _getBtn;

	private Button _getBtn_1;

	/// <summary>
	/// Both are filled only by InitSignInBtn with closures bound to the claimable day. GetBtn
	/// invokes pullDown and Pulldown invokes pullDown_1, so both rely on InitSignInBtn having run.
	/// </summary>
	private UnityAction pullDown;
	private UnityAction pullDown_1;

	private Transform _dayItem;
	private int signNum;//已经签到的天数 0-6
	private DateTime today;//当天

	private DateTime signDate;//最后一次签到的日期
	private bool isRewardTake;//是否领取了奖励 
	[SerializeField]
	public Text CashText;
	[SerializeField]
	public Image Gray;


	//新增资源按钮
	public void InitCashText()
	{
	}

	/// <summary>
	/// Plays the shared UI sound, then uses Unity's Android bridge to call ShowVideoAD on the
	/// current activity.
	/// </summary>
	public void WatchVideo()
	{
		MainUIController.Instance.source.Play();
		Debug.LogError("看视频");

		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowVideoAD", "520");
			}
		}
	}
	public void GetReward()
	{
		PrefsManager.setTotalCash(500);
	}
	public void Pulldown()
	{
		pullDown_1();
	}

	//签到初始化
	public void TimeInit()
	{
		// The panel stays hidden unless a new day is detected below.
		_signPanel.SetActive(false);

		today = DateTime.Now;
		signNum = GetSignNum();
		// With no saved date this parses DateTime.MinValue, so a first run is never the same day
		// and NeedClean sees a very large gap.
		signDate = DateTime.Parse(GetSignDate());
		if (IsSameDay(signDate, today))
		{
			print("是同一天");
		}
		else
		{
			print("新的一天  ++++++++++++++++++++ ++++++++++++++");
			// NeedClean reads the today and signDate fields, so both must be set before this call.
			if (NeedClean())
			{
				PlayerPrefs.DeleteKey("come");
				PlayerPrefs.DeleteKey("signNum");
				PlayerPrefs.DeleteKey("signData");
			}
            signNum = GetSignNum();
			// IsSevenDay holds the index of the day offered for claiming. For example, three
			// earlier sign-ins leave signNum at 3, so the fourth day, index 3, is offered.
			if(PlayerPrefs.GetFloat("IsSevenDay") <= 6)
            {
				PlayerPrefs.SetFloat("IsSevenDay", signNum);
			}
            // Clears the claimed-today flag so ShowSignWnd offers the buttons instead of the
            // grayed view.
            PlayerPrefs.SetFloat("IsSignInToday", 0);
			
			ShowSignWnd();
		}
	}
	private void OnEnable()
	{
		print("激活此脚本");
		InitCashText();
		// The once key is written when day seven is offered. After that, enabling the object no
		// longer runs TimeInit, though Start still does.
		if (!PlayerPrefs.HasKey("once"))
		{
			print("七日签到初始化");
			TimeInit();
		}
	}
	private void Awake()
	{
		Debug.Log("awake");
		Instance = this;
		// The panel must be the first child, with GetBtn, GetBtn_1, CloseBtn and DayItem directly
		// under it. If any is missing, Find returns null and the next call throws.
		_signPanel = transform.GetChild(0).gameObject;
		_getBtn = _signPanel.transform.Find("GetBtn").GetComponent<Button>();
		_getBtn_1 = _signPanel.transform.Find("GetBtn_1").GetComponent<Button>();
		_getBtn.onClick.AddListener(() => {
			pullDown();
		});
		// This button only asks the activity to show a video ad and grants nothing itself.
		_getBtn_1.onClick.AddListener(() => {
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowVideoAD", "1314");
			}
		}
		});
		_signPanel.transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() =>
		{
			_signPanel.SetActive(false);
		});
		_dayItem = _signPanel.transform.Find("DayItem");
	}
	private void Start()
	{
		Debug.Log("执行");
		TimeInit();
	}
    private void Update()
    {
        // Pressing Q deletes every PlayerPrefs key, not only the sign-in ones.
        if(Input.GetKeyDown(KeyCode.Q))
		{
			PlayerPrefs.DeleteAll();
		}
    }
    //签到按钮
    public void Sign_btn()
	{
		// Asks the current Android activity to run ShowInter; no sign-in state changes here.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("ShowInter");
			}
		}
	}
	//领取按钮
	public void Get_btn()
	{
	}
	//显示签到界面
	public void ShowSignWnd()
	{
		_signPanel.SetActive(true);
		// There are three views. An unclaimed day gets live buttons. A day already claimed grays
		// everything up to and including its index. An index above 6 grays every day.
		if(PlayerPrefs.GetFloat("IsSevenDay") <= 6)
        {
            if (PlayerPrefs.GetFloat("IsSignInToday") == 0)
            {
                InitSignInBtn((int)PlayerPrefs.GetFloat("IsSevenDay"));
            }
            else
            {
				int currentIndex = (int)PlayerPrefs.GetFloat("IsSevenDay");
				_getBtn.interactable = false;
				_getBtn_1.interactable = false;
				for (int index = 0; index < _dayItem.childCount; index++)
				{
					if (index <= currentIndex)
					{
						_dayItem.GetChild(index).Find("GrayBG").gameObject.SetActive(true);
					}
				}
			}
        }
        else
        {
			_getBtn.interactable = false;
			_getBtn_1.interactable = false;
			for (int index = 0; index < _dayItem.childCount; index++)
			{
				_dayItem.GetChild(index).Find("GrayBG").gameObject.SetActive(true);
			}
		}

	}
   public void Reward()
    {
		//设置奖励
		PrefsManager.setTotalCash(999);//最终签到奖励
	}

	//初始化签到界面
	public void InitSignInBtn(int canSignIndex)
	{
		// Days before canSignIndex are grayed. The day at canSignIndex gets the GetBG highlight
		// and enables both buttons. Later days are left untouched.
		for (int index = 0; index < _dayItem.childCount; index++)
		{
		if (canSignIndex == index)
			{
				_getBtn.interactable = true;
				_getBtn_1.interactable = true;
				// Day seven (index 6) unlocks gun 2 instead of granting cash.
				if(canSignIndex == 6)
                {
					print("第七天 ");
					_dayItem.GetChild(canSignIndex).Find("GetBG").gameObject.SetActive(true);
					// once is saved as soon as day seven is offered, before either button is
					// pressed.
					PlayerPrefs.SetInt("once", 1);
					// Both buttons give the same result on day seven: a sign-in and gun 2
					// unlocked.
					pullDown = () =>
					{
						DoSignIn();
						_getBtn.interactable = false;
						_getBtn_1.interactable = false;
						_dayItem.GetChild(canSignIndex).Find("GrayBG").gameObject.SetActive(true);
						PrefsManager.setGunStatus(2, PrefsManager.unLocked);
					};
					pullDown_1 = () =>
					{
						DoSignIn();
						_getBtn.interactable = false;
						_getBtn_1.interactable = false;
						_dayItem.GetChild(canSignIndex).Find("GrayBG").gameObject.SetActive(true);

						PrefsManager.setGunStatus(2, PrefsManager.unLocked);

					};
					
                }
                else
                {
					_dayItem.GetChild(canSignIndex).Find("GetBG").gameObject.SetActive(true);
					pullDown = () =>
					{
						DoSignIn();
						_getBtn.interactable = false;
						_getBtn_1.interactable = false;
						_dayItem.GetChild(canSignIndex).Find("GrayBG").gameObject.SetActive(true);
						// The cash amount is read from the name of CashText's first child. A child
						// named 100 gives 100 here, and 200 through pullDown_1.
						int total = int.Parse(_dayItem.GetChild(canSignIndex).Find("CashText").GetChild(0).name);
						PrefsManager.setTotalCash(total);
					};
					pullDown_1 = () =>
					{
						DoSignIn();
						_getBtn.interactable = false;
						_getBtn_1.interactable = false;
						_dayItem.GetChild(canSignIndex).Find("GrayBG").gameObject.SetActive(true);
						int total = int.Parse(_dayItem.GetChild(canSignIndex).Find("CashText").GetChild(0).name);
						PrefsManager.setTotalCash(total * 2);
					};
				}
			}
			if (index < canSignIndex)
			{
				_dayItem.GetChild(index).Find("GrayBG").gameObject.SetActive(true);
			}
		}
	}

	//得到签到的连续天数
	public int GetSignNum()
	{
		if (PlayerPrefs.HasKey("signNum"))
		{
			return PlayerPrefs.GetInt("signNum");
		}

		return 0;
	}
	//设置签到的连续天数
	public void SetSignNum(int num)
	{
		PlayerPrefs.SetInt("signNum", num);
	}

	//得到最后一次签到日期
	public string GetSignDate()
	{
		if (PlayerPrefs.HasKey("signData"))
		{
			return PlayerPrefs.GetString("signData");
		}
		return DateTime.MinValue.ToString();
	}
	//设置最后一次签到日期
	public void SetSignDate(DateTime date)
	{
		PlayerPrefs.SetString("signData", date.ToString());
	}



	//签到
	public void DoSignIn()
	{
		MainUIController.Instance.source.Play();
		//每次点击签到按钮的时候，都要把连续签到的次数加1
		PlayerPrefs.SetFloat("IsSignInToday", 1);
		// signNum is the value loaded in TimeInit, so claiming the fourth day turns 3 into 4
		// before it is saved along with today's date.
		signNum++;
		//设置最后一次的签到时间
		signDate = today;
		//保存数据
		SetSignDate(signDate);
		//保存数据
		SetSignNum(signNum);
	}
	//判读是否是同一天
	private bool IsSameDay(DateTime t1, DateTime t2)
	{
		return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
	}
	//是否断签
	private bool NeedClean()
	{
		// Duration keeps the gap positive even if the clock went backwards. Days counts whole
		// days, so Monday 23:00 to Wednesday 01:00 (26 hours) keeps the streak, while Monday 20:00
		// to Wednesday 21:00 clears it.
		var gap = (today - signDate).Duration();
		signNum = GetSignNum();
		return (signNum >= 7 || gap.Days > 1);
	}
}

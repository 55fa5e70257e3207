using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ticks a countdown once per second on this object's Text and saves the remaining seconds under
/// the given key.
/// </summary>
public class CountDownScript : MonoBehaviour
{
    private float seconds;
    private bool isStarted;
    private string pid;
    public string message;
    private Text mtext;
    private CountDownEnd countDownEnd;
    // Start is called before the first frame update
    void Start()
    {
        mtext = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //计时器
    public void StartCountDown(string pid, float seconds, CountDownEnd countDownEnd)
    {
        //如果秒数小于0，直接调用未来要执行的内容，不开启倒计时
        if (seconds <= 0)
        {
            // For zero or negative seconds, the callback runs at once and no timer starts.
            countDownEnd();
            return;
        }
        this.countDownEnd = countDownEnd;
        this.pid = pid;
        this.seconds = seconds;
        PlayerPrefs.SetInt(pid, (int)seconds);
        // With a delay of 0, the first tick runs immediately, so the display begins one second
        // below the start value. A countdown already running is replaced.
        CancelInvoke();
        InvokeRepeating("CountDownCalculate", 0f, 1f);
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    private void CountDownCalculate()
    {
        seconds--;
        //显示在这里
        if (mtext)
        {
            // message is a format string. {0} receives the remaining seconds.
            mtext.text = string.Format(message, seconds);
        }
        PlayerPrefs.SetInt(pid, (int)seconds);
        Debug.Log("CountDownCalculate");
        if (seconds <= 0)
        {
            CancelInvoke();
            countDownEnd();
        }
    }
    /// <summary>
    /// 增加秒数
    /// </summary>
    /// <param name="seconds"></param>
    public void addSeconds(int seconds)
    {
        // Extends a countdown that is already running. A running countdown is not restarted.
        this.seconds += seconds;
    }
}

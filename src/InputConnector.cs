/*
 * Relays driving-input events to a WheelHandChange. OnEnable subscribes handlers to the static
 * events of MyCarWheel, MyCarGear, MyPadelDrag and MyCarBrake, and each handler passes its call
 * straight to m_wheelHandChange. The handlers are removed in OnDisable and again in OnDestroy;
 * removing a handler that is not subscribed does nothing in C#, so the repeat is harmless.
 */
using UnityEngine;

public class InputConnector : MonoBehaviour
{

    /// <summary>
    /// This must be assigned before any subscribed event fires, because every handler calls it
    /// without a null check.
    /// </summary>
    public WheelHandChange m_wheelHandChange;


    private int m_Width;//设备宽度
    private int m_Height;//设备高度
    //按键
    private int but_Width;
    private int but_Height;
    private int offsetWidth;
    private int offsetHeight;
    void Start()
    {
        //屏幕数据计算
        m_Width = Screen.width;
        m_Height = Screen.height;
        // Integer division truncates, so a 1920x1080 screen gives 384, 96, 180 and 36.
        but_Width = m_Width / 5;
        offsetWidth = m_Width / 20;
        but_Height = m_Height/6;
        offsetHeight= m_Height / 30;

    }
    private void OnEnable()
    {
        MyCarWheel.On_ChangeWheelAngle += SetSteerValueByWheel;
        MyCarGear.On_ChangeGear += OnChangeGear;
       
        MyPadelDrag.On_PadelDragStart += OnDragPadelStart;
        MyPadelDrag.On_PadelDrag += OnDragPadel;
        MyPadelDrag.On_PadelDragUp += OnThrolleTouchUp;
        MyCarBrake.On_Brake += OnBrake;
        MyCarBrake.On_BrakeUp += OnBrakeTouchUp;
    }

    private void OnDisable()
    {

        UnsubscribeEvent();
    }


    private void OnDestroy()
    {
        UnsubscribeEvent();
    }

    //取消订阅事件
    void UnsubscribeEvent()
    {
        MyCarWheel.On_ChangeWheelAngle -= SetSteerValueByWheel;
        MyCarGear.On_ChangeGear -= OnChangeGear;
        MyPadelDrag.On_PadelDragStart -= OnDragPadelStart;
        MyPadelDrag.On_PadelDrag -= OnDragPadel;
        MyPadelDrag.On_PadelDragUp -= OnThrolleTouchUp;
        MyCarBrake.On_Brake -= OnBrake;
        MyCarBrake.On_BrakeUp -= OnBrakeTouchUp;
    }
    /// <summary>
    /// The gear state is ignored, since ChangeGear takes no argument.
    /// </summary>
    void OnChangeGear(CHANGEGEARSTATE gearState)
    {
        m_wheelHandChange.ChangeGear();
    }


    void OnDragPadelStart()
    {
        m_wheelHandChange.OnDragPadelStart();
    }

    void OnDragPadel(float value)
    {
        m_wheelHandChange.OnDragPadelByUI(value);
    }
    void OnBrake()
    {
        m_wheelHandChange.OnBrake();
    }
    void OnBrakeTouchUp()
    {
        m_wheelHandChange.OnBrakeTouchUp();
    }

    /// <summary>
    /// This is subscribed to MyPadelDrag.On_PadelDragUp, the pedal-drag release event.
    /// </summary>
    public void OnThrolleTouchUp()
    {
        m_wheelHandChange.OnThrolleTouchUp();
    }


    public void SetSteerValueByWheel(RotateDirection rotateDirection, float angle)
    {
        m_wheelHandChange.SetSteerValueByWheel(rotateDirection, angle);
    }

}

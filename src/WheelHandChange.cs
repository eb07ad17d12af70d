/*
 * Drives a seated driver rig from vehicle input. The public setters only store state: steering
 * target, pedal and brake values, foot and head targets, and a gear-change request. Update then
 * applies that state in a fixed order: it eases steering into the WheelController's steerInput,
 * poses the hands from the wheel angle, moves the foot and pedals, and moves the head aim. The
 * wheel angle is the smoothed steering value times 540 degrees, and the steering direction chooses
 * which angle bands move each hand to a grip target. ChangeGear starts a three-step right-hand
 * sequence that replaces the right-hand poses until it ends.
 */
using UnityEngine;

public class WheelHandChange : MonoBehaviour
{
    /// <summary>
    /// Receives the smoothed steering value as steerInput every frame.
    /// </summary>
    public WheelController m_WheelController;
    /// <summary>
    /// The hand transforms that get moved: each pose sets their rotation at once and moves their
    /// position gradually with MoveTowards.
    /// </summary>
    public Transform bip002LHand,bip002RHand;
    //左手手肘
    public Transform bip002LHand_1;
    //右手手肘
    public Transform bip002RHand_1;

    /// <summary>
    /// Default hand targets, used when the wheel angle lies outside every special band.
    /// </summary>
    public Transform bip002LHand_2, bip002RHand_2;
    //左手IK目标
    public Transform bip002LHand_3;
    //右手IK目标
    public Transform bip002RHand_3;
    //右手换挡参考点
    public Transform bip002RHand_4;

    /// <summary>
    /// Pedal transforms whose X rotation is rebuilt every frame from the brake and throttle values.
    /// </summary>
    public Transform throllePadel, brakePadel;
    /// <summary>
    /// IKFootTransform eases toward throlleFoot or brakeFoot, depending on the foot state.
    /// </summary>
    public Transform IKFootTransform, throlleFoot, brakeFoot;
    /// <summary>
    /// Eased toward one of the three look targets below, chosen by the head state.
    /// </summary>
    public Transform aimTargetTransform;
    public Transform centerTarget, leftMirrorTransform, rightMirrorTransform;

    FOOTSTATE m_FootState;
    HeadState m_HeadState;
    //移动速度
    float moveSpeed = 1f,headMoveSpeed=3f;
    /// <summary>
    /// Target steering value; SetSteerValue and TurnSteer keep it within -1..1, and Update eases
    /// steerTemp toward it.
    /// </summary>
    float steerToValue;
    //插值过度的方向盘值
    float steerTemp;
    //方向盘转动方向
    RotateDirection m_rotateDirection;
    /// <summary>
    /// Set while the brake is held; it ramps brakeValue toward 1, and toward 0 when cleared.
    /// </summary>
    bool isDragBrake;
    /// <summary>
    /// Current step of the gear-change sequence: 1 to 3 move the right hand, and any higher value
    /// ends the sequence.
    /// </summary>
    int changeIndex=1;
    public bool isChange;
    /// <summary>
    /// Smoothed brake pedal depth from 0 to 1.
    /// </summary>
    float brakeValue;
    //油门深度
    float padelValue,padelTemp;

    /// <summary>
    /// Input is clamped to ±1.5 and scaled to ±1, e.g. 1.5 gives 1 and -0.75 gives -0.5. Direction
    /// is Right only when the scaled value is above the current target; an equal value counts as
    /// Left.
    /// </summary>
    public void SetSteerValue(float value)
    {
        if (value < -1.5f) value = -1.5f;
        if (value > 1.5f) value = 1.5f;
        if(value / 1.5f > steerToValue)
        {
            m_rotateDirection = RotateDirection.Right;
        }else m_rotateDirection = RotateDirection.Left;

        steerToValue = value / 1.5f;
    }

    /// <summary>
    /// Stores the direction and the target as given, without clamping; Update multiplies the target
    /// by 540, so an angle of 1 means 540 degrees of wheel.
    /// </summary>
    public void SetSteerValueByWheel(RotateDirection rotateDirection, float angle)
    {
        m_rotateDirection = rotateDirection;
        steerToValue = angle;
    }

    /// <summary>
    /// Adds an increment scaled by 1/1.5 and clamps the result: a target of 0.8 plus an input of
    /// 0.45 gives 0.8 + 0.3 = 1.1, clamped to 1. It leaves m_rotateDirection unchanged, so the hand
    /// poses keep the last direction set elsewhere.
    /// </summary>
    public float TurnSteer(float value)
    {
        value /= 1.5f;
        steerToValue += value;
        if (steerToValue > 1) steerToValue = 1;
        if (steerToValue < -1) steerToValue = -1;
        return steerToValue;
    }

    void Update()
    {
        // The max step is deltaTime, so steering moves at 1 unit per second: from centre to full
        // lock takes one second, which is 540 wheel degrees per second.
        steerTemp = Mathf.MoveTowards(steerTemp, steerToValue, Time.deltaTime);
        m_WheelController.steerInput = steerTemp;
        // Converts steering to wheel degrees, for example 0.5 becomes 270, and picks hand poses
        // from that angle.
        ChangeHand_2(steerTemp*540);
        UpdateChangeFoot();
        UpdateHead();
    }
    //方向盘动起来，手模型自主调整
    void ChangeHand_2(float angle)
    {
        // Turning left, the left hand's target is chosen by angle band. At -170 it moves to the _3
        // grip at moveSpeed, at -120 its empty band leaves it where it is this frame, and at 0 it
        // returns to _2 at triple speed.
        if(m_rotateDirection == RotateDirection.Left)
        {
            if(angle < -90 && angle >= -150)
            {

            }
            else if (angle < -150 && angle >= -200)
            {
                bip002LHand.rotation = bip002LHand_3.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_3.position, moveSpeed * Time.deltaTime);
            }else if (angle < -440 && angle > -500)
            {

            }else if (angle < -500 && angle >= -540)
            {
                bip002LHand.rotation = bip002LHand_3.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_3.position, moveSpeed * Time.deltaTime);
            }
            else if (angle < 260 && angle >= 200)
            {

            }
            else if(angle < 200 && angle > 140)
            {
                bip002LHand.rotation = bip002LHand_3.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_3.position, moveSpeed * Time.deltaTime);
            }
            else
            {
                bip002LHand.rotation = bip002LHand_2.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_2.position, moveSpeed * 3 * Time.deltaTime);
            }

            // While a gear change runs, UpdateChangeGear controls the right hand and these
            // right-hand poses are skipped.
            if (!isChange)
            {
                if (angle <= 540 && angle > 430)
                {
                    bip002RHand.rotation = bip002RHand_3.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_3.position, moveSpeed * Time.deltaTime);
                }
                else if (angle < 170 && angle >= 110)
                {
                    bip002RHand.rotation = bip002RHand_3.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_2.position, moveSpeed * Time.deltaTime);
                }
                else
                {
                    bip002RHand.rotation = bip002RHand_2.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_2.position, moveSpeed * 3 * Time.deltaTime);
                }
            }
            else
            {
                UpdateChangeGear();
            }
           
            
        }else if(m_rotateDirection == RotateDirection.Right)
        {
            // Turning right uses a different set of bands, so the same angle can pose the hands
            // differently depending on the last steering direction.
            if(angle < -420 && angle >= -540)
            {
                bip002LHand.rotation = bip002LHand_3.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_3.position, moveSpeed * Time.deltaTime);
            }
            else if(angle < -80 && angle >= -150)
            {
                bip002LHand.rotation = bip002LHand_3.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_2.position, moveSpeed *3 * Time.deltaTime);
            }
            else if(angle <280 && angle >= 210)
            {
                bip002LHand.rotation = bip002LHand_3.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_2.position, moveSpeed * 3 * Time.deltaTime);
            }
            else
            {
                bip002LHand.rotation = bip002LHand_2.rotation;
                bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_2.position, moveSpeed * 3 * Time.deltaTime);
            }

            if (!isChange)
            {
                if(angle > -240 && angle <= -170)
                {
                    bip002RHand.rotation = bip002RHand_3.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_3.position, moveSpeed * Time.deltaTime);
                }else if(angle > 110 && angle <= 200)
                {
                    bip002RHand.rotation = bip002RHand_3.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_3.position, moveSpeed * Time.deltaTime);
                }else if(angle > 430 && angle <= 540)
                {
                    bip002RHand.rotation = bip002RHand_3.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_3.position, moveSpeed * Time.deltaTime);
                }
                else
                {
                    bip002RHand.rotation = bip002RHand_2.rotation;
                    bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_2.position, moveSpeed * 3 * Time.deltaTime);
                }
            }
            else
            {
                UpdateChangeGear();
            }
          
        }
        else
        {
            // Any other direction value leaves both hands untouched; only a running gear change
            // still advances.
            if (isChange)
            {
               UpdateChangeGear();
            }
        }
    }

    void UpdateChangeFoot()
    {
        // The foot IK target moves toward the chosen pedal pose at moveSpeed, 1 unit per second.
        if (m_FootState == FOOTSTATE.Throlle)
        {
            IKFootTransform.rotation = throlleFoot.rotation;
            IKFootTransform.position = Vector3.MoveTowards(IKFootTransform.position, throlleFoot.position, moveSpeed * Time.deltaTime);
           
        }
        else
        {
            IKFootTransform.rotation = brakeFoot.rotation;
            IKFootTransform.position = Vector3.MoveTowards(IKFootTransform.position, brakeFoot.position, moveSpeed * Time.deltaTime);
        }

        //Brake
        if (!isDragBrake) brakeValue = Mathf.MoveTowards(brakeValue, 0, moveSpeed * Time.deltaTime*4);
        else brakeValue = Mathf.MoveTowards(brakeValue, 1, moveSpeed * Time.deltaTime*4);
        // brakeValue changes by 4 per second, so a full press takes about 0.25 s. The pedal tilts
        // -12 degrees times that value on X, for example -6 at 0.5, and keeps its current Y and Z.
        brakePadel.rotation = Quaternion.Euler(-12 * brakeValue, brakePadel.rotation.eulerAngles.y, brakePadel.rotation.eulerAngles.z);
        //throllle
        padelTemp = Mathf.MoveTowards(padelTemp, padelValue, Time.deltaTime*3);
        // The throttle depth eases at 3 per second toward the value given by the drag callbacks,
        // tilting the pedal up to -15 degrees at full depth.
        throllePadel.rotation = Quaternion.Euler(-15 * padelTemp, throllePadel.rotation.eulerAngles.y, throllePadel.rotation.eulerAngles.z);
    }

    /// <summary>
    /// Only stores the state; UpdateHead moves the aim target on each later frame.
    /// </summary>
    public void SetHeadLookAt(HeadState n_HeadState)
    {
        m_HeadState = n_HeadState;
    }

    void UpdateHead()
    {
        // The aim target moves at 3 units per second toward the chosen look point; a HeadState
        // value outside these three cases leaves it where it is.
        switch (m_HeadState)
        {
            case HeadState.Center:
                aimTargetTransform.position = Vector3.MoveTowards(aimTargetTransform.position, centerTarget.position, Time.deltaTime * headMoveSpeed);
                break;
            case HeadState.Left:
                aimTargetTransform.position = Vector3.MoveTowards(aimTargetTransform.position, leftMirrorTransform.position, Time.deltaTime * headMoveSpeed);
                break;
            case HeadState.Right:
                aimTargetTransform.position = Vector3.MoveTowards(aimTargetTransform.position, rightMirrorTransform.position, Time.deltaTime * headMoveSpeed);
                break;
        }
    }

    /// <summary>
    /// Restarts the sequence at step 1 even if one is already running. The sequence advances only
    /// through ChangeHand_2, once per frame.
    /// </summary>
    public void ChangeGear()
    {
        changeIndex = 1;
        isChange = true;
    }

    /// <summary>
    /// Switches only the foot; the throttle value stays as it was.
    /// </summary>
    public void OnDragPadelStart()
    {
        m_FootState = FOOTSTATE.Throlle;
    }

    /// <summary>
    /// Sets the throttle and releases the brake, but unlike OnDragPadel it does not move the foot
    /// to the throttle.
    /// </summary>
    public void OnDragPadelByUI(float value)
    {
        padelValue = value;
        isDragBrake = false;
    }

    public void OnDragPadel(float value)
    {
        m_FootState = FOOTSTATE.Throlle;
        padelValue = value;
        isDragBrake = false;
    }

    /// <summary>
    /// 刹车
    /// </summary>
    public void OnBrake()
    {
        // Zeroes the throttle so that pedal eases back up while the brake ramps in and the foot
        // moves over.
        padelValue = 0;
        isDragBrake = true;
        m_FootState = FOOTSTATE.Brake;
    }

    /// <summary>
    /// The foot returns to the brake pose, but the brake pedal is not pressed because isDragBrake
    /// is left as it was.
    /// </summary>
    public void OnThrolleTouchUp()
    {
        padelValue = 0;
        m_FootState = FOOTSTATE.Brake;
    }

    /// <summary>
    /// Releases the brake only; the foot stays where it is.
    /// </summary>
    public void OnBrakeTouchUp()
    {
        isDragBrake = false;
    }

    /// <summary>
    /// Each step recomputes its target from bip002RHand_4 every frame, so the targets follow that
    /// reference point. Unity's Vector3 equality is approximate, and MoveTowards lands exactly on a
    /// target within reach, so each step does end. Step 2 covers 0.1 at 0.6 units per second, about
    /// 0.17 s. Step 3 covers the 0.2 from front to back, about 0.33 s.
    /// </summary>
    void UpdateChangeGear()
    {
        switch (changeIndex)
        {
            case 1:
                bip002RHand.rotation = bip002RHand_4.rotation;
                // Step 1 brings the hand to the shift reference point at triple speed.
                bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_4.position, moveSpeed * 3 * Time.deltaTime);
                if (bip002RHand.position == bip002RHand_4.position)
                {
                    changeIndex++;
                }
                break;
            case 2:
                Vector3 targetPos = bip002RHand_4.position + bip002RHand_4.forward * 0.1f;
                bip002RHand.rotation = bip002RHand_4.rotation;
                bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, targetPos, moveSpeed * Time.deltaTime*0.6f);
                if (bip002RHand.position == targetPos)
                {
                    changeIndex++;
                }
                break;
            case 3:
                Vector3 taragetPos = bip002RHand_4.position - bip002RHand_4.forward * 0.1f;
                bip002RHand.rotation = bip002RHand_4.rotation;
                bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, taragetPos, moveSpeed * Time.deltaTime*0.6f);
                if (bip002RHand.position == taragetPos)
                {
                    changeIndex++;
                }
                break;
            default:
                // Runs on the frame after step 3 finishes; from the next frame the normal
                // right-hand poses apply again.
                isChange = false;
                changeIndex = 1;
                break;

        }
    }

    /// <summary>
    /// Uses the same bands whatever the steering direction: each hand goes to its _1 pose inside
    /// its listed bands and to _2 otherwise, always at triple speed. At -200 both hands go to _1.
    /// At -400 both go to _2, because -400 lies outside the left hand's bands and inside the right
    /// hand's -340..-530 band.
    /// </summary>
    void ChangeHand_1(float angle)
    {
        if (angle < -90 && angle > -300)
        {
            bip002LHand.rotation = bip002LHand_1.rotation;
            bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_1.position, moveSpeed * 3 * Time.deltaTime); 
        }else if(angle <= -465 && angle >= -540)
        {
            bip002LHand.rotation = bip002LHand_1.rotation;
            bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }else if(angle > 140 && angle < 340)
        {
            bip002LHand.rotation = bip002LHand_1.rotation;
            bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }
        else if (angle >= 490 && angle <= 540)
        {
            bip002LHand.rotation = bip002LHand_1.rotation;
            bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }
        else
        {
            bip002LHand.rotation = bip002LHand_2.rotation;
            bip002LHand.position = Vector3.MoveTowards(bip002LHand.position, bip002LHand_2.position, moveSpeed * 3 * Time.deltaTime);
        }

        //右手
        if(angle < -140 && angle > -340)
        {
            bip002RHand.rotation = bip002RHand_1.rotation;
            bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }else if(angle < -340 && angle > -530)
        {
            bip002RHand.rotation = bip002RHand_2.rotation;
            bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_2.position, moveSpeed * 3 * Time.deltaTime);
        }else if(angle <= -530&& angle >= -540)
        {
            bip002RHand.rotation = bip002RHand_1.rotation;
            bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }
        else if(angle > 90 && angle <= 270)
        {
            bip002RHand.rotation = bip002RHand_1.rotation;
            bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }
        else if(angle >= 465 && angle <= 540)
        {
            bip002RHand.rotation = bip002RHand_1.rotation;
            bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_1.position, moveSpeed * 3 * Time.deltaTime);
        }
        else
        {
            bip002RHand.rotation = bip002RHand_2.rotation;
            bip002RHand.position = Vector3.MoveTowards(bip002RHand.position, bip002RHand_2.position, moveSpeed * 3 * Time.deltaTime);
        }
    }

}

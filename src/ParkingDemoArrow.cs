/*
 * Builds the step lists from its own hierarchy. Each child is one step, and that child's own
 * children, in sibling order, form the step's transform list. mFirstArray holds one flag per step,
 * and every flag starts as true.
 */
using UnityEngine;
using System.Collections;

public class ParkingDemoArrow : MonoBehaviour
{
    public ArrayList mStepArray;
    public ArrayList mFirstArray;

    void Awake()
    {
        mStepArray = new ArrayList();
        mFirstArray = new ArrayList();
        for (int i = 0; i < transform.childCount; i++)
        {
            ArrayList mArray = new ArrayList();
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                Transform mTrans = transform.GetChild(i).GetChild(j);
                mArray.Add(mTrans);
            }
            mStepArray.Add(mArray);
            mFirstArray.Add(true);
        }
    }

    /// <summary>
    /// Returns the stored flag and then sets it to false, so the first call for an index returns
    /// true and later calls return false. An index past the end returns false.
    /// </summary>
    public bool isFirst(int index)
    {
        bool bFirst = false;
        if (index < mFirstArray.Count)
        {
            bFirst = (bool)mFirstArray[index];
            if (bFirst)
            {
                mFirstArray.RemoveAt(index);
                mFirstArray.Insert(index, false);
            }
        }
        return bFirst;
    }

	void Start () {
	
	}
	
	void Update () {
	
	}
}

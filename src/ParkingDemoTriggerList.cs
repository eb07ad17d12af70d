/*
 * Orders its child checkpoints by the number at the start of their names, takes the lowest as the
 * start pose and exposes the rest as a cursor that ParkingDemoObject advances with next.
 */
using System.Collections;
using UnityEngine;

public class ParkingDemoTriggerList : MonoBehaviour
{
	public ArrayList			m_TagArray = new ArrayList();
	public int					m_TagIndex = 0;
    private Transform			m_TransStart;
	private static ParkingDemoTriggerList _instance;

	public static ParkingDemoTriggerList instance
	{
		get {
			return _instance;
		}
	}

	void Awake ()
	{
		_instance = this;
        // 将子物体排序
		for (int i=0; i<this.gameObject.transform.childCount; i++)
		{
			string packName = this.gameObject.transform.GetChild(i).name;
			// The prefix is the first two characters: "3-x" gives 3 and "12x" gives 12; a name
			// shorter than two characters or without digits there throws.
			packName = packName.Substring(0,2);
			int pack;
			if (packName.EndsWith("-"))
			{
				pack = System.Convert.ToInt32(packName.Substring(0,1));
			}
			else
			{
				pack = System.Convert.ToInt32(packName);
			}

			if (m_TagArray.Count == 0)
			{
				m_TagArray.Add (this.gameObject.transform.GetChild(i));
			}
			else 
			{
				bool isBig = true;
				for (int j=0; j< m_TagArray.Count; j++)
				{
					string preName = ((Transform)m_TagArray[j]).name;
					preName = preName.Substring(0,2);
					int pre;
					if (preName.EndsWith("-"))
					{
						pre = System.Convert.ToInt32(preName.Substring(0,1));
					}
					else
					{
						pre = System.Convert.ToInt32(preName);
					}

					// Inserting before the first strictly larger entry keeps equal numbers in
					// hierarchy order, so children numbered 10, 2, 1 end up as 1, 2, 10.
					if (pre > pack)
					{
						m_TagArray.Insert(j, this.gameObject.transform.GetChild(i));
						isBig = false;
						break;
					}
				}
				if (isBig)
				{
					m_TagArray.Add (this.gameObject.transform.GetChild(i));
				}
			}
		}

        // Needs at least one child; the start pose leaves the list, so index 0 is the first real
        // checkpoint.
        m_TransStart = (Transform)m_TagArray[0];
        m_TagArray.RemoveAt(0);
    }

	public Transform curTrans ()
	{
		if (m_TagIndex >= 0 && m_TagIndex < m_TagArray.Count)
		{
			return (Transform)m_TagArray[m_TagIndex];
		}

		return null;
	}

    public Transform startTrans()
    {
        return m_TransStart;
    }

	public bool next ()
	{
		m_TagIndex++;
		XQDebug.logError("next m_TagIndex = " + m_TagIndex + "m_TagArray.Count" + m_TagArray.Count);
		// Past the end, curTrans returns null, which ParkingDemoObject treats as the end of the
		// demo.
		if (m_TagIndex >= m_TagArray.Count)
		{
			return false;
		}
		return true;
	}
}

using System.Collections.Generic;

/// <summary>
/// Recorded replay frames with a cursor. Frames are added while playing; StartReplay puts the
/// cursor on the last frame, LostFrame and NextFrame step it back and forward (held at the first
/// and last frame), and EndReplay drops the frames after the cursor, since play goes on from there.
/// </summary>
public class Replay
{
	private List<ReplayInformation> m_Frames = new List<ReplayInformation>();
	private int m_Cursor = -1;
	private bool m_bReplaying;

	public void Clear()
	{
		m_Frames.Clear();
		m_Cursor = -1;
	}

	/// <summary>
	/// Records a frame; ignored while replaying.
	/// </summary>
	public void AddFrame(ReplayInformation info)
	{
		if (m_bReplaying || info == null) {
			return;
		}
		m_Frames.Add(info);
		m_Cursor = m_Frames.Count - 1;
	}

	public void StartReplay()
	{
		m_bReplaying = true;
		m_Cursor = m_Frames.Count - 1;
	}

	public void EndReplay()
	{
		m_bReplaying = false;
		if (m_Cursor >= 0 && m_Cursor < m_Frames.Count - 1) {
			m_Frames.RemoveRange(m_Cursor + 1, m_Frames.Count - m_Cursor - 1);
		}
	}

	/// <summary>
	/// The newest frame, or null when nothing was recorded.
	/// </summary>
	public ReplayInformation GetTheLastFrameInformation()
	{
		if (m_Frames.Count == 0) {
			return null;
		}
		return m_Frames[m_Frames.Count - 1];
	}

	public int CurrentTotalFrame()
	{
		return m_Frames.Count;
	}

	/// <summary>
	/// Steps one frame back and returns it; null when nothing was recorded.
	/// </summary>
	public ReplayInformation LostFrame()
	{
		if (m_Frames.Count == 0) {
			return null;
		}
		m_Cursor = System.Math.Max(m_Cursor - 1, 0);
		return m_Frames[m_Cursor];
	}

	/// <summary>
	/// Steps one frame forward and returns it; null when nothing was recorded.
	/// </summary>
	public ReplayInformation NextFrame()
	{
		if (m_Frames.Count == 0) {
			return null;
		}
		m_Cursor = System.Math.Min(m_Cursor + 1, m_Frames.Count - 1);
		return m_Frames[m_Cursor];
	}
}

/// <summary>
/// Plain holder for an id, a path with its length, a start position, a size and bytes.
/// </summary>
public class OneFileInfor
{
	public int m_id;

	public string m_Path = string.Empty;

	public int m_StartPos;

	public int m_Size;

	public int m_PathLength;

	public byte[] m_data;
}

/// <summary>
/// Game languages. The order is the row order of UIPauseLayer's QualityNames, and
/// ToString().ToLower() names the knowledge folders ("english", "chinese", ...).
/// </summary>
public enum Language
{
	English,
	Chinese,
	Japanese,
	Korean
}

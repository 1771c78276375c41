/// <summary>
/// The display languages that the options dialog offers.
/// </summary>
public enum Language
{
	English,
	Korean,
	Japan,
	China,
	Deutsch,
	Francais,
	Italiano,
	Nederlands,
	Portugues,
	Russia,
	Spain,
}

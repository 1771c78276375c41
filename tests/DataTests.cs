/*
 * Checks data helpers of the game against fixed expectations: the picture a solved puzzle makes,
 * unpacking of stored artwork, text lookup by language, string hashing and finding sprites by
 * name. Only the first test steps the game, through the Play harness's Do, before it reads puzzle
 * data.
 */
using UnityEngine;
using Xunit;

public class DataTests : Play
{
	[Fact]
	public void SolvedPictureIsALevelByLevelTextureUpright()
	{
		string[] arrow = { "..B..", "...B.", "BBBBB", "...B.", "..B.." };
		Do("key Space", "wait 0.6");
		Texture2D picture = SelectManager.Instance.GetPuzzleImg(0, 1);
		Assert.Equal(5, picture.width);
		Assert.Equal(5, picture.height);
		for (int row = 0; row < 5; row++)
			for (int col = 0; col < 5; col++)
				Assert.Equal(arrow[row][col] == 'B' ? GlobalManager.FromInt(0x3060E0) : Color.white, picture.GetPixel(col, 4 - row));
		Assert.Null(SelectManager.Instance.GetPuzzleImg(0, 10));
		Assert.Null(SelectManager.Instance.GetPuzzleImg(7, 0));
	}

	[Fact]
	public void ArtworkDecodesToOneIntACellWithMinusOneForEmpty()
	{
		Assert.Equal(new[] { -1, 0xE03030, 0 }, DataCompress.DecompressToIntArray("+////38DgwcMIAAA\n"));
	}

	[Fact]
	public void LanguageTableGivesTheDisplayLanguagesTextOrTheKeyItself()
	{
		Global.SetLanguage(Language.Russia);
		Assert.Equal("Рыба", LanguageManager.GetText("puzzle_fish"));
		// A key with no entry comes back as itself.
		Assert.Equal("no_such_key", LanguageManager.GetText("no_such_key"));
	}

	[Fact]
	public void HashesMixEachUtf16ByteAndUserHashTruncatesTowardZero()
	{
		Assert.Equal(0, Utility.Utility.GetHash(""));
		Assert.Equal(1442201244, Utility.Utility.GetHash("a"));
		Assert.Equal(-1267951951, Utility.Utility.GetHash("puzzle"));
		Assert.Equal(14, Utility.Utility.GetUserHash("a"));
		Assert.Equal(-12, Utility.Utility.GetUserHash("puzzle"));
	}

	[Fact]
	public void SpritesAreFoundByExactNameInAResourceOrAList()
	{
		Sprite dot = Utility.Utility.GetSprite("atlas/ui", "page_select");
		Assert.Equal("page_select", dot.name);
		// Names match exactly, so a change of case finds nothing.
		Assert.Null(Utility.Utility.GetSprite("atlas/ui", "Page_select"));
		Sprite[] list = Resources.LoadAll<Sprite>("atlas/gamegui");
		Assert.Equal("arrow_3", Utility.Utility.GetSprite(list, "arrow_3").name);
		Assert.Null(Utility.Utility.GetSprite(list, "page_select"));
	}
}

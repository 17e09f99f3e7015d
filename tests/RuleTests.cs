// The rules level loading and text layout rest on: heightmap decoding and line breaking.
using System.Linq;
using Xunit;

public class RuleTests : SceneTest
{
	[Fact] // Heights: the resolution comes from the byte count; big-endian pairs are swapped, little-endian read as they are.
	public void GetHeights_ResolutionAndByteOrder()
	{
		byte[] b = { 0xFF, 0x00, 0x00, 0x01, 0x80, 0x00, 0x12, 0x34 };
		float[,] big = GameManager.GetHeights(b, false), little = GameManager.GetHeights(b, true);
		Assert.Equal(2, big.GetLength(0));
		Assert.Equal(2, big.GetLength(1));
		Assert.Equal(new[] { 0xFF00, 0x0001, 0x8000, 0x1234 }, new[] { big[0, 0], big[0, 1], big[1, 0], big[1, 1] }.Select(h => (int)System.Math.Round(h * 65535)));
		Assert.Equal(new[] { 0x00FF, 0x0100, 0x0080, 0x3412 }, new[] { little[0, 0], little[0, 1], little[1, 0], little[1, 1] }.Select(h => (int)System.Math.Round(h * 65535)));
		Assert.Equal(3, GameManager.GetHeights(new byte[18], false).GetLength(0));
	}

	[Theory] // Line breaks go at the space before the limit; a short text is kept; an existing newline restarts the count.
	[InlineData("short text", 10, "short text")]
	[InlineData("aaa bbb ccc ddd", 8, "aaa bbb\nccc ddd")]
	[InlineData("aa\nbb cc dd ee", 8, "aa\nbb cc dd\nee")]
	public void LineBreaks_AtSpacesKeepingNewlines(string text, int limit, string expected)
	{
		Boot(1);
		Assert.Equal(expected, GUIManager.Instance.LineBreaks(text, limit));
	}
}

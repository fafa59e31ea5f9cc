/*
 * Tests the word-search game through click commands and direct calls: selecting a tile, finding a
 * word between two clicked end tiles, scoring, tile materials, the pause after the last word, and
 * the sounds logged to Debug.log. Each test rebuilds the scene with Program.BuildScene before it
 * runs.
 */
using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	public GameTests()
	{
		Program.BuildScene();
	}

	/// <summary>
	/// Each click command must be accepted by Execute.
	/// </summary>
	static void Click(params int[] tiles)
	{
		foreach (int tile in tiles)
			Assert.True(Program.Execute("click " + tile));
	}

	static Material MaterialOf(int tile)
	{
		return GameObject.Find(tile.ToString()).GetComponent<Renderer>().material;
	}

	[Fact]
	public void FirstClickSelectsTheTile()
	{
		Click(7);

		Assert.Equal("7", GameGUI.selectedtile.name);
		Assert.Same(Program.game.selectedMaterial, MaterialOf(7));
		Assert.True(GameGUI.selectedeffect.activeSelf);
		// Tiles count row by row in a five-wide grid, so tile 7 is column 2 of row 1, and the
		// effect sits at x 2, y -1.
		Assert.Equal(2, GameGUI.selectedeffect.transform.position.x);
		Assert.Equal(-1, GameGUI.selectedeffect.transform.position.y);
		Assert.Contains("Sound: badselection", Debug.log);
	}

	[Fact]
	public void ClickingTheLastThenTheFirstLetterFindsTheWord()
	{
		Click(7, 0);
		Assert.Equal("0", GameGUI.selectedtile.name);
		Assert.NotSame(Program.game.selectedMaterial, MaterialOf(7));
		Assert.Empty(Program.game.foundWords);

		// The log is cleared so that only the sound of the finding click remains.
		Debug.log.Clear();
		Click(2);

		Assert.Null(GameGUI.selectedtile);
		Assert.Equal(new[] { "CAT" }, Program.game.foundWords);
		Assert.Equal(3, Program.game.score);
		for (int tile = 0; tile < 3; tile++)
			Assert.Same(Program.game.foundMaterial, MaterialOf(tile));
		Assert.NotSame(Program.game.foundMaterial, MaterialOf(3));
		Assert.Equal(new[] { "Sound: foundword" }, Debug.log);
	}

	[Fact]
	public void TheLastWordWinsAndStopsTheCamera()
	{
		Click(0, 2, 5, 15, 1, 13);
		Assert.False(GameGUI.gamePaused);

		Click(24, 22);

		Assert.True(GameGUI.gamePaused);
		// 12 is four three-letter words at the 3 points CAT scored.
		Assert.Equal(12, Program.game.score);
		Assert.Contains("Sound: wongame", Debug.log);
		Program.Execute("drag 500 400 600 400 0.5");
		Assert.Equal(Quaternion.identity, Program.cameraControl.cameraPivot.rotation);
	}

	[Fact]
	public void EachSoundPlaysItsClipUnlessMuted()
	{
		foreach (Sound sound in Enum.GetValues<Sound>())
		{
			SoundEffect.Play(sound);
			Assert.Equal("Sound: " + sound, Debug.log[Debug.log.Count - 1]);
			Assert.Equal(sound.ToString(), SoundEffect.Instance._audio.clip.name);
			Assert.True(SoundEffect.Instance._audio.isPlaying);
		}

		SoundEffect.Stop();
		Assert.False(SoundEffect.Instance._audio.isPlaying);

		Debug.log.Clear();
		SoundEffect.isMute = true;
		SoundEffect.Play(Sound.click);
		Assert.Empty(Debug.log);
		Assert.False(SoundEffect.Instance._audio.isPlaying);
	}

	/// <summary>
	/// The column step of 5 and the diagonal step of 6 show the five-wide grid; each pair must be
	/// found from either end.
	/// </summary>
	[Theory]
	[InlineData(0, 2)]   // CAT along a row
	[InlineData(5, 15)]  // OWL down a column
	[InlineData(1, 13)]  // ANT on a diagonal
	[InlineData(22, 24)] // SUN, laid backwards
	public void AWordIsFoundAlongAnyLineEitherWay(int first, int last)
	{
		Assert.True(Program.game.foundWord(first, last));
		Assert.True(Program.game.foundWord(last, first));
	}

	[Fact]
	public void NoWordOffALineOrFoundBefore()
	{
		// 0 and 7 share no line, and 0 to 3 runs past CAT; once a word is marked, it is found from
		// neither end.
		Assert.False(Program.game.foundWord(0, 7));
		Assert.False(Program.game.foundWord(0, 3));

		Program.game.markFoundWord(0, 2);

		Assert.False(Program.game.foundWord(0, 2));
		Assert.False(Program.game.foundWord(2, 0));
	}
}

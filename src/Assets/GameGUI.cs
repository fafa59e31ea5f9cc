/*
 * Runs a word search read from the puzzle resource: the first line lists the words and the other
 * lines are grid rows, with tiles numbered row by row from 0. foundWord tests whether the straight
 * line of tiles from first to last spells a word that is not found yet, read either way;
 * markFoundWord records that word and gives its tiles the found material. updateScore and
 * checkPuzzleTilesWon work from foundWords, so they reflect only words already marked. Selection
 * and the effect objects sit in static fields that Start resets.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameGUI : MonoBehaviour
{
	public static GameGUI gameGui;
	public static GameObject selectedtile;
	public static GameObject selectedeffect;
	public static GameObject selectedeffect2;
	public static bool gamePaused = false;
	public static float originalFOV;

	// Set in the scene
	public GameObject selectedEffectObject;
	public GameObject selectedEffect2Object;
	public Material selectedMaterial;
	public Material foundMaterial;
	public JoystickCircle joystick;

	// The puzzle: its words, and its grid row by row
	public string[] words;
	public string[] rows;
	public List<string> foundWords = new List<string>();
	public int score = 0;

	public void Start ()
	{
		gameGui = this;
		selectedeffect = selectedEffectObject;
		selectedeffect2 = selectedEffect2Object;
		selectedeffect.SetActive(false);
		selectedeffect2.SetActive(false);
		selectedtile = null;
		gamePaused = false;
		// Start needs an active camera in the scene, or Camera.main is null here.
		originalFOV = Camera.main.fieldOfView;

		string[] lines = ((TextAsset)Resources.Load("puzzle")).text.Trim().Split('\n');
		// Words are split on single spaces, so they must be separated by exactly one space.
		words = lines[0].Trim().Split(' ');
		rows = new string[lines.Length - 1];
		for (int i = 1; i < lines.Length; i++)
		{
			rows[i - 1] = lines[i].Trim();
		}
	}

	public void selectLetter (int tile)
	{
		// Tile objects are named by their index, so selectLetter(13) finds the object named 13.
		selectedtile = GameObject.Find(tile.ToString());
		selectedtile.GetComponent<Renderer>().material = selectedMaterial;
	}

	public void unselectLetter (int tile)
	{
		selectedtile = null;
	}

	public bool foundWord (int first, int last)
	{
		return wordBetween(first, last) != null;
	}

	public void markFoundWord (int first, int last)
	{
		foundWords.Add(wordBetween(first, last));
		foreach (int tile in tilesBetween(first, last))
		{
			LetterTileScript letter = GameObject.Find(tile.ToString()).GetComponent<LetterTileScript>();
			letter.originalMaterial = foundMaterial;
			letter.GetComponent<Renderer>().material = foundMaterial;
		}
	}

	public void updateScore ()
	{
		// The score is rebuilt from scratch as the total letters found: finding CAT and HORSE
		// gives 8.
		score = 0;
		foreach (string word in foundWords)
		{
			score += word.Length;
		}
	}

	public void checkPuzzleTilesWon ()
	{
		if (foundWords.Count == words.Length)
		{
			gamePaused = true;
			SoundEffect.Play(Sound.wongame);
		}
	}

	public void resetDoubleClickTimer ()
	{
		joystick.resetDoubleClickTimer();
	}

	// The word, not found yet, that the letters from first to last spell either way; else null
	private string wordBetween (int first, int last)
	{
		int[] tiles = tilesBetween(first, last);
		if (tiles == null)
			return null;

		char[] letters = new char[tiles.Length];
		for (int i = 0; i < tiles.Length; i++)
		{
			// The index is split by the row length: with 5 columns, tile 13 is rows[2][3].
			letters[i] = rows[tiles[i] / rows[0].Length][tiles[i] % rows[0].Length];
		}
		string forwards = new string(letters);
		System.Array.Reverse(letters);
		string backwards = new string(letters);

		foreach (string word in words)
		{
			// The first word in list order that matches either direction is chosen, so a word
			// already found is skipped and a later duplicate could still match.
			if ((word == forwards || word == backwards) && !foundWords.Contains(word))
				return word;
		}
		return null;
	}

	// The tiles from first to last along a row, a column or a diagonal; null when they lie on none
	private int[] tilesBetween (int first, int last)
	{
		int columns = rows[0].Length;
		// Example with 5 columns, from tile 0 to tile 12: rowStep 2 and columnStep 2 give steps 2
		// and a stride of 5 + 1 = 6, so the tiles are 0, 6, 12. From tile 3 to tile 1, the stride
		// is -1, giving 3, 2, 1. From tile 0 to tile 7, the steps are 1 and 2, so the result is
		// null.
		int rowStep = last / columns - first / columns;
		int columnStep = last % columns - first % columns;
		int steps = System.Math.Max(System.Math.Abs(rowStep), System.Math.Abs(columnStep));
		if (rowStep != 0 && columnStep != 0 && System.Math.Abs(rowStep) != System.Math.Abs(columnStep))
			return null;

		int[] tiles = new int[steps + 1];
		// When first equals last, steps is 0 and the single tile is returned.
		for (int i = 0; i <= steps; i++)
		{
			tiles[i] = first + i * (System.Math.Sign(rowStep) * columns + System.Math.Sign(columnStep));
		}
		return tiles;
	}
}

/*
 * Handles clicks on one tile of a letter grid, where the tile's GameObject name is its integer id
 * and selection state lives in static fields of GameGUI. A first click selects a tile; a click on
 * a second tile asks GameGUI.foundWord about the pair and either marks the word and updates the
 * score or moves the selection to the new tile. Outside Android, selectedeffect marks the selected
 * tile and selectedeffect2 highlights the tile under a press.
 */
using UnityEngine;

public class LetterTileScript : MonoBehaviour
{
	public string mytag = string.Empty;
	public bool wasClicked = false;
	public Material originalMaterial;
	public int myvalue;
	
	public void Start ()
	{
		mytag = this.gameObject.name;
		originalMaterial = gameObject.GetComponent<Renderer>().material;
		// The object name must parse as an integer, or Convert.ToInt32 throws.
		myvalue = System.Convert.ToInt32(mytag);
	}
	
	public void Update ()
	{
		// selectedeffect is moved onto the selected tile only while it is inactive, so it is
		// placed once.
		if (GameGUI.selectedtile == gameObject)
		{
			if (Application.platform != RuntimePlatform.Android)
			{
				if (!GameGUI.selectedeffect.activeSelf)
				{
					GameGUI.selectedeffect.transform.position = this.gameObject.transform.position;
					GameGUI.selectedeffect.transform.rotation = this.gameObject.transform.rotation;
					GameGUI.selectedeffect.SetActive(true);
				}
			}
		}
		else
		{
			// Tiles that are not selected restore the material cached in Start.
			if (gameObject.GetComponent<Renderer>().material != originalMaterial)
			{
				gameObject.GetComponent<Renderer>().material = originalMaterial;
			}
		}
		
	}
	
	public void OnMouseDown ()
	{
		// Marks a press that began on this tile; OnMouseExit clears it, so releasing after
		// dragging off the tile does nothing.
		wasClicked = true;

		// Joystick Control. Improve performance for mobile game
		if (Application.platform != RuntimePlatform.Android)
		{
			Activate();
		}
	}
	
	
	public void OnMouseUp ()
	{
		if (wasClicked)
		{
			wasClicked = false;
			
			// Clicking the tile that is already selected changes nothing.
			if (GameGUI.selectedtile != gameObject)
			{
				// reset double tap timer for joystick
				GameGUI.gameGui.resetDoubleClickTimer();
				
				if (GameGUI.selectedtile == null)
				{
					GameGUI.gameGui.selectLetter(System.Convert.ToInt32(gameObject.name));
					
					SoundEffect.Play(Sound.badselection);
				}
				else
				{
					string selectedName = GameGUI.selectedtile.name;
					// The pair is checked as (selected tile id, this tile id).
					if (GameGUI.gameGui.foundWord(System.Convert.ToInt32(selectedName), System.Convert.ToInt32(mytag)))
					{
						SoundEffect.Play(Sound.foundword);
						
						if (Application.platform != RuntimePlatform.Android)
						{
							GameGUI.selectedeffect.SetActive(false);
						}
						GameGUI.selectedeffect2.SetActive(false);
						
						// Selection is cleared before marking, scoring and the win check run.
						GameGUI.selectedtile = null;
						GameGUI.gameGui.markFoundWord(System.Convert.ToInt32(selectedName), System.Convert.ToInt32(mytag));						
						GameGUI.gameGui.updateScore();
						GameGUI.gameGui.checkPuzzleTilesWon();
					}
					else
					{
						if (Application.platform != RuntimePlatform.Android)
						{
							GameGUI.selectedeffect.SetActive(false);
							GameGUI.selectedeffect2.SetActive(false);
						}
												
						// A pair that is not a word moves the selection to this tile.
						GameGUI.gameGui.unselectLetter(System.Convert.ToInt32(GameGUI.selectedtile.name));
						GameGUI.gameGui.selectLetter(System.Convert.ToInt32(gameObject.name));
						
						SoundEffect.Play(Sound.badselection);
					}
				}
			}
		}
		// Joystick Control. Improve performance for mobile game
		if (Application.platform != RuntimePlatform.Android)
		{
			Deactivate();
		}
	}
	
	public void OnMouseEnter ()
	{
		if (wasClicked)
		{
			// Joystick Control. Improve performance for mobile game
			if (Application.platform != RuntimePlatform.Android)
			{
				Activate();
			}
		}
	}
	
	public void OnMouseExit()
	{
		wasClicked = false;

		// Joystick Control. Improve performance for mobile game
		if (Application.platform != RuntimePlatform.Android)
		{
			Deactivate();
		}
	}

	public void Activate(){	
		if (GameGUI.selectedtile != gameObject)
		{
			GameGUI.selectedeffect2.transform.position = this.gameObject.transform.position;
			GameGUI.selectedeffect2.transform.rotation = this.gameObject.transform.rotation;
			GameGUI.selectedeffect2.SetActive(true);
		}
	}

	public void Deactivate(){
		GameGUI.selectedeffect2.SetActive(false);
	}
}

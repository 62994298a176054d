/*
 * Pairs an ID with its text and size; values are set only by the constructor.
 */
using UnityEngine;

public class TextData
{
	public int ID {
		get;
		private set;
	}

	public string Text {
		get;
		private set;
	}

	public Vector2 Size {
		get;
		private set;
	}

	public TextData (int id, string text, Vector2 size)
	{
		Text = text;
		ID = id;
		Size = size;
	}
}

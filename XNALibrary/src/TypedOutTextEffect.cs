/*
 * Reveals a queue of strings one character at a time. Pauses (TimeSpan values) and texts go into
 * one ordered list, with a parallel list of shown strings. Update works on one element at a time,
 * advancing through pauses and appending characters. DrawText draws every shown string using its
 * justification, so earlier lines stay on screen while later ones type out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
	public class TypedOutTextEffect
	{

		private class TypedOutText
		{
			public string text;
			public TimeSpan time;
			public Vector2 position;
			public Justification justification;

			public TypedOutText(string text, TimeSpan time, Vector2 pos, Justification just)
			{
				this.text = text;
				this.time = time;
				this.position = pos;
				this.justification = just;
			}
		}

		public enum Justification
		{
			right, left, center
		}
		#region Fields
		/// <summary>
		/// Mixes TimeSpan and TypedOutText entries; displayedText stays index-aligned because both
		/// Add methods append to both lists.
		/// </summary>
		private List<object> elementList = new List<object>();
		public List<object> ElementList
		{
			get { return elementList; }
		}
		private List<string> displayedText = new List<string>();
		/// <summary>
		/// Index of the active element; it never moves past the last one, so the final element
		/// stays active.
		/// </summary>
		private int posInList = 0;
		private TimeSpan posInTime = TimeSpan.Zero;

		#endregion

		#region Constructor

		public TypedOutTextEffect()
		{
		}

		#endregion

		#region Public Methods
		public void AddTimeSpan(TimeSpan delay)
		{
			elementList.Add(delay);
			displayedText.Add("");
		}

		public void AddText(string text, TimeSpan typeOutTime, Vector2 position, Justification just)
		{
			elementList.Add(new TypedOutText(text, typeOutTime, position, just));
			displayedText.Add("");
		}

		public string FormatString(string phrase)
		{
			// Removes spaces, periods and commas; other punctuation is kept.
			phrase = phrase.Replace(" ", "");
			phrase = phrase.Replace(".", "");
			phrase = phrase.Replace(",", "");
			return phrase;
		}

		public Vector2 AdjustForCenter(string phrase, SpriteFont font)
		{
			// Half the measured size in both X and Y.
			return font.MeasureString(phrase) / 2;
		}

		public void Update(GameTime gameTime)
		{
			if (posInList < elementList.Count)
			{
				//Delay time
				if (elementList[posInList].GetType() == typeof(TimeSpan))
				{
					TimeSpan timeDelay = (TimeSpan)elementList.ElementAt(posInList);

					posInTime += gameTime.ElapsedGameTime;

					// Duration() takes the absolute value, so a negative delay waits as long as
					// its positive.
					if (posInTime > timeDelay.Duration())
					{
						posInTime = TimeSpan.Zero;
						// The text check below is not an else, so when a pause advances to a text,
						// the same Update also runs the text branch with this frame's elapsed
						// time.
						if (posInList < elementList.Count - 1)
							posInList++;
					}
				}
				//typed out text
				if (elementList[posInList].GetType() == typeof(TypedOutText))
				{
					TypedOutText t = (TypedOutText)elementList.ElementAt(posInList);
					posInTime += gameTime.ElapsedGameTime;
					int textLength = t.text.Length;
					int textInDisplayTextLength = displayedText[posInList].Length;
					// Milliseconds per character; Max keeps an empty string from dividing by zero.
					// For example, "Hello" over 500 ms gives 100 ms per character.
					float charToTextRatio = (float)t.time.TotalMilliseconds / Math.Max(textLength, 1);
					// With 100 ms per character, character n + 1 is added once posInTime exceeds
					// (n + 1) × 100 ms, at most one per Update. After all 5 are shown, the element
					// ends once posInTime exceeds 600 ms.
					if (posInTime.TotalMilliseconds - (textInDisplayTextLength * charToTextRatio) > charToTextRatio)
					{
						if (textInDisplayTextLength < t.text.Length)
							displayedText[posInList] += t.text.ToCharArray().ElementAt(textInDisplayTextLength);
						else
						{
							if (posInList < elementList.Count - 1)
								posInList++;
							textInDisplayTextLength = 0;
							posInTime = TimeSpan.Zero;
						}
					}
				}
			}
		}

		/// <summary>
		/// draws the specified text
		/// </summary>
		/// <param name="font">font being used</param>
		/// <param name="spriteBatch">sprite batch being used to draw</param>
		public void DrawText(SpriteFont font, SpriteBatch spriteBatch, Color color)
		{
			
				for (int i = 0; i < elementList.Count; i++)
				{
					if (elementList[i].GetType() == typeof(TypedOutText))
					{
						float offset = 0;
						Vector2 adjustedPosition = Vector2.Zero;
						TypedOutText t = (TypedOutText)elementList.ElementAt(i);

						//Adjust for justification
						if (t.justification == Justification.center)
						{
							// Center shifts left by half the shown width and right by the full
							// width, while left draws at the stored position.
							offset = font.MeasureString(displayedText[i]).X / 2;
							adjustedPosition = new Vector2(t.position.X - offset, t.position.Y);
						}
						if (t.justification == Justification.left)
						{
							offset = font.MeasureString(displayedText[i]).X;
							adjustedPosition = new Vector2(t.position.X, t.position.Y);
						}
						if (t.justification == Justification.right)
						{
							offset = font.MeasureString(displayedText[i]).X;
							adjustedPosition = new Vector2(t.position.X - offset, t.position.Y);
						}

						// Texts that have not started yet still hold "" and draw nothing; pause
						// entries are skipped.
						spriteBatch.DrawString(font, displayedText[i], adjustedPosition, color);
					}
				}
			
		}

		#endregion
	}
}

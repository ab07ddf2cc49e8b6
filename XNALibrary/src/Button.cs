using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace XNALibrary
{
    public class Button
    {
		//the sprite to be drawn
		private Sprite image;
		//the position of the button
		private Vector2 position;
		//collision rectangle
		private Rectangle collisionRect;
		//determines if the button is pointed at by the mouse
		private bool hover = false;

		//constructor
		public Button(Sprite image, Vector2 position)
		{
			this.image = image;
			this.position = position;
		}

		//update method
		public virtual void Update()
		{
			collisionRect = image.SpriteRect;
		}
		
	}
}

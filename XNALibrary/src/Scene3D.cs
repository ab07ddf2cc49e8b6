/*
 * Base class whose virtual load, setup, update and draw hooks all do nothing; subclasses override
 * them and can use the protected screen manager and XML reader fields.
 */
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class Scene3D 
    {
        protected ScreenManager screenManager;
        protected XmlTextReader reader;

        public Scene3D()
        {
        }

        public virtual void LoadXML()
        { }

        public virtual void LoadContent()
        { }

        public virtual void Initialize()
        { }

        public virtual void Update(GameTime gameTime)
        { }

        public virtual void Draw(SpriteBatch spriteBatch)
        { }

    }
}

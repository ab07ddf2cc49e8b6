using Microsoft.Xna.Framework;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
    #region Model Animation Methods
    /// <summary>
    /// Keyframe class represents a single snapshot inside a bone animation clip
    /// </summary>
    public class ModelKeyframe
    {
        public ModelKeyframe(int bone, TimeSpan time, Matrix transform)
        {
            Bone = bone;
            Time = time;
            Transform = transform;
        }

        // Parameterless constructor for the XML content importer
        private ModelKeyframe() 
        { }

        /// <summary>
        /// index of the bone that the keyframe animates
        /// </summary>
        [ContentSerializer]
        public int Bone { get; private set; }

        /// <summary>
        /// time for the frame
        /// </summary>
        [ContentSerializer]
        public TimeSpan Time { get; private set; }

        /// <summary>
        /// what the bone transform should be at the given time
        /// </summary>
        [ContentSerializer]
        public Matrix Transform { get; private set; }
    }
    #endregion
}

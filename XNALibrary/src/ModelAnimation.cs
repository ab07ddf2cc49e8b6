using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace XNALibrary
{
	public class ModelAnimation
	{
		//the skinning information for the animated model
		private ModelSkinningData skinningData;
		//the length of the animation
		private TimeSpan duration;
		//the keyframes contained within the animation clip
		private List<ModelKeyframe> keyframes;

		//public constructor
		public ModelAnimation(ModelSkinningData skinningData,
			TimeSpan duration, List<ModelKeyframe> keyframes)
		{
			SkinningData = skinningData;
			Duration = duration;
			Keyframes = keyframes;
		}
		private ModelAnimation()
		{
		}

		//getters and setters
		[ContentSerializer]
		public ModelSkinningData SkinningData
		{
			get { return skinningData; }
			private set { skinningData = value; }
		}
		[ContentSerializer]
		public TimeSpan Duration
		{
			get { return duration; }
			private set { duration = value; }
		}
		[ContentSerializer]
		public List<ModelKeyframe> Keyframes
		{
			get { return keyframes; }
			private set { keyframes = value; }
		}
	}
}

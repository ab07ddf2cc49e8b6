using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace XNALibrary
{
	public class ModelAnimationPlayer
	{
		//information about the currently playing animation clip
		private Dictionary<string, ModelAnimation> animations;
		private string currentAnimation = "";
		private TimeSpan currentTime;
		private int currentKeyframe;

		//the current animation pose
		private Matrix[] boneTransforms;
		private Matrix[] worldTransforms;
		//resulting bone matrices for skinned mesh model
		public Matrix[] skinTransforms;

        //constructor
        public ModelAnimationPlayer()
		{
			animations = new Dictionary<string, ModelAnimation>();
		}

		public void AddModelAnimation(string name, ModelAnimation animation)
		{
			animations.Add(name, animation);

			//allocate the transform arrays based on the numebr of bones
			boneTransforms = new Matrix[animation.SkinningData.BindPose.Count];
			worldTransforms = new Matrix[animation.SkinningData.BindPose.Count];
			skinTransforms = new Matrix[animation.SkinningData.BindPose.Count];
		}

		public void StartAnimation(string name)
		{
			currentTime = TimeSpan.Zero;
			currentKeyframe = 0;

			//initial bone transform comes from the animation clip
			animations[name].SkinningData.BindPose.CopyTo(boneTransforms, 0);
			currentAnimation = name;
		}

		public void StopAnimation(string name)
		{
			currentAnimation = "";
		}

		public void Update(TimeSpan time, Matrix rootTransform)
		{
			if (currentAnimation != "")
			{
				UpdateBoneTransforms(time);
				UpdateWorldTransforms(rootTransform, boneTransforms);
				UpdateSkinTransforms();
			}
		}

		public void UpdateBoneTransforms(TimeSpan time)
		{
			//add the current time elapsed and roll to the beginning of the clip
			time += currentTime;
			while (time >= animations[currentAnimation].Duration)
				time -= animations[currentAnimation].Duration;

			if (time < currentTime)
			{
				//the animation must loop so the new time = duration + current
				//restart loop and reset current bone transforms to original values
				currentKeyframe = 0;
				animations[currentAnimation].SkinningData.BindPose.CopyTo(boneTransforms, 0);
			}
			//set the new elapsed time
			currentTime = time;

			//go through current animation keyframes
			IList<ModelKeyframe> keyframes = animations[currentAnimation].Keyframes;
			while (currentKeyframe < keyframes.Count)
			{
				ModelKeyframe keyframe = keyframes[currentKeyframe];
				//do not go past the time of this keyframe
				if (keyframe.Time > currentTime)
					break;
				//animate the current bone along its transform
				boneTransforms[keyframe.Bone] = keyframe.Transform;
				currentKeyframe++;
			}
		}

		public void UpdateWorldTransforms(Matrix rootTransform, Matrix[] boneTransforms)
		{
			//root bone
			worldTransforms[0] = this.boneTransforms[0] * rootTransform;
			//child bones
			for (int bone = 1; bone < worldTransforms.Length; bone++)
			{
				int parentBone = animations[currentAnimation].SkinningData.SkeletonHierarchy[bone];
				worldTransforms[bone] = this.boneTransforms[bone] * worldTransforms[parentBone];
			}
		}

		public void UpdateSkinTransforms()
		{
			for (int bone = 0; bone < skinTransforms.Length; bone++)
			{
				skinTransforms[bone] = animations[currentAnimation].SkinningData.InverseBindPose[bone]
					* worldTransforms[bone];
			}
		}
	}
}

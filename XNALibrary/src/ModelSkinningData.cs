/*
 * Holds the skeleton data for a skinned model: bind-pose and inverse bind-pose matrices, an
 * integer list for the skeleton hierarchy, and a map from bone names to indices. The public
 * constructor stores the four collections as given, without copying them. The parameterless
 * constructor and the private setters marked ContentSerializer let the XNA content pipeline create
 * an empty instance and fill each property when it reads serialized content.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XNALibrary
{
    public class ModelSkinningData
    {
        public ModelSkinningData(List<Matrix> bindPose, List<Matrix> inverseBindPose,
                    List<int> skeletonHierarchy, Dictionary<string, int> boneIndices)
        {
            BindPose = bindPose;
            InverseBindPose = inverseBindPose;
            SkeletonHierarchy = skeletonHierarchy;
            BoneIndices = boneIndices;
        }

        /// <summary>
        /// Has no body because the content reader creates the object first and then assigns every
        /// property through its private setter.
        /// </summary>
        ModelSkinningData()
        {
        }

        [ContentSerializer]
        public List<Matrix> BindPose
        {
            get { return bindPose; }
            private set { bindPose = value; }
        }

        [ContentSerializer]
        public List<Matrix> InverseBindPose
        {
            get { return inverseBindPose; }
            private set { inverseBindPose = value; }
        }

        [ContentSerializer]
        public List<int> SkeletonHierarchy
        {
            get { return skeletonHierarchy; }
            private set { skeletonHierarchy = value; }
        }

        [ContentSerializer]
        public Dictionary<string, int> BoneIndices
        {
            get { return boneIndices; }
            private set { boneIndices = value; }
        }

        List<Matrix> bindPose;
        List<Matrix> inverseBindPose;
        List<int> skeletonHierarchy;
        Dictionary<string, int> boneIndices;
    }
}

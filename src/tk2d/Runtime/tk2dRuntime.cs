namespace tk2dRuntime
{
    /// <summary>
    /// Implement this interface to keep track of SpriteCollections being forcefully
    /// rebuild, e.g. usually in an editor script.
    /// </summary>
    public interface ISpriteCollectionForceBuild
    {
        /// <summary>
        /// Return true is this object uses this sprite collection in such a way where
        /// unbuilt changes to the sprite collection may cause the object to become
        /// corrupt.
        /// </summary>
        bool UsesSpriteCollection( tk2dSpriteCollectionData spriteCollection );


        /// <summary>
        /// This method is called when the sprite collection is forcefully (re)built.
        /// At the end of this method call, it is expected that the object is in a
        /// valid state.
        /// </summary>
        void ForceBuild();
    }    
}

/*
 * Concrete Config whose GOOGLE_STOREKEY getter returns the same constant string literal on every
 * read.
 */
using UnityEngine;
using BrataRen.Framework.Services.StoreSystem;
using BrataRen.MergeKingdom;

public class StoreConfig : Config
{
    public StoreConfig()
    {
    }

    public override string GOOGLE_STOREKEY
    {
        get
        {
            return "YOUR_GOOGLE_PLAY_LICENSE_KEY";
        }
    }
}

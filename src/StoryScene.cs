/*
 * Ordered list of dialogue entries filled by StoryDatabase.MakeStoryScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryScene
{ 
    public List<StoryEntry> Entries;

    public StoryScene()
    {
        Entries = new List<StoryEntry>();
    }
}

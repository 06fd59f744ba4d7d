/*
 * Maps puzzle symbols to tile sprites through two parallel arrays. GetSprite scans from the end,
 * so a duplicated symbol resolves to its last entry that has a sprite, and null means no match.
 */
using UnityEngine;

public class HackingTileManifest : ScriptableObject
{
    public  Sprite                  highlight;
    public  Sprite                  blank;
    public  HackingLogic.Symbol[]   symbols;
    public  Sprite[]                sprites;


    public Sprite GetSprite(HackingLogic.Symbol symbol)
    {
        int i = symbols.Length;
        while (i-- > 0)
        {
            if (symbols[i].Equals(symbol) && i < sprites.Length && sprites[i] != null)
            {
                return sprites[i];
            }
        }

        return null;
    }
}

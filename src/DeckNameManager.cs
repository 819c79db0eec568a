/*
 * Loads deck names lazily from an encrypted data file on first access and creates default names
 * when no file exists. The names are kept in a static list indexed directly by deck number, and a
 * name is written back only when it changes.
 */
using System.Collections.Generic;
using Brinotor;
using UnityEngine;

public class DeckNameManager
{
    private static DeckNameWork dnw;

    private static DeckNameWork deckNameWork
    {
        get
        {
            if (dnw == null)
            {
                dnw = KotodamaFileManager.readEncFile<DeckNameWork>("data", "deckNames");
                if (dnw == null)
                {
                    dnw = new DeckNameWork();

                    // Makes sixteen entries, 0 through 15, so deck numbers 1 to 15 index the list
                    // directly and entry 0 is never read.
                    for (int i = 0; i <= 15; ++i)
                    {
                        dnw.nameList.Add("デッキ" + i);
                    }
                }
            }
            return dnw;
        }
    }

    /// <summary>
    /// デッキ名取得.
    /// </summary>
    /// <returns>The name.</returns>
    /// <param name="deck_no">デッキNO 1～15</param>
    public static string GetName(int deck_no)
    {
        if (1 <= deck_no && deck_no <= 15)
        {
            return deckNameWork.nameList[deck_no];
        }
        // Numbers outside 1 to 15 get an error string with the number appended instead of
        // throwing.
        return "エラー" + deck_no;
    }

    /// <summary>
    /// デッキ名設定.
    /// </summary>
    /// <param name="deck_no">デッキNO 1～15</param>
    /// <param name="name">名前</param>
    public static void SetName(int deck_no, string name)
    {
        if (1 <= deck_no && deck_no <= 15)
        {
            // Writes the file only when the new name differs from the stored one.
            if (name.Equals(deckNameWork.nameList[deck_no]) == false)
            {
                deckNameWork.nameList[deck_no] = name;
                KotodamaFileManager.writeEncFile(deckNameWork, "data", "deckNames");
                Debug.Log("DeckName.save:" + deck_no + "/name=" + name);
            }
        }
    }

    public class DeckNameWork
    {
        public List<string> nameList = new List<string>();
    }
}

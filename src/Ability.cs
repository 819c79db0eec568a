/*
 * Looks up ability master rows by id and builds their display text from text-table templates,
 * filling the placeholders from the row's parameters.
 */
using System.Linq;

public class Ability
{
    public enum Kind
    {
        None = 0,
        TypeUp = 1,
        BurstGaugeUp = 2,
        BurstChainUp = 3,
        FinihUp = 4,
    }

    public static m_Ability GetMasterAbility(int ability_id)
    {
        return KotodamaDataManager.getMst<m_Ability>().Where(p => p.id == ability_id).FirstOrDefault();
    }

    public static string GetText(m_Ability mAbility)
    {
        if (mAbility == null) return string.Empty;

        // The template id is a fixed base plus kind1, so kind 2 reads id 50060002; @param1@ is
        // filled only for TypeUp, with the type name from a second base plus prm11, while @param2@
        // always takes prm12.
        string ret = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50060000 + mAbility.kind1, 1);

        if (mAbility.kind1 == (int)Ability.Kind.TypeUp)
        {
            var type_text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000010 + mAbility.prm11, 1);
            ret = ret.Replace("@param1@", type_text);
        }

        ret = ret.Replace("@param2@", mAbility.prm12.ToString());

        return ret;
    }
}

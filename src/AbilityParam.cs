/// <summary>
/// Accumulates ability effect totals: InitParam folds a master row's two kind/parameter pairs into
/// the totals, and AddParam adds another instance's totals into this one, so several abilities can
/// be combined by repeated calls.
/// </summary>
public class AbilityParam
{
    public Brinotor.CharaTypeParam TypeParam = new Brinotor.CharaTypeParam();

    public int BurstGaugeUp;
    public int BurstScoreUp;
    public int FinishUp;

    public AbilityParam()
    {

    }

    public void InitParam(m_Ability ma)
    {
        SetParam((Ability.Kind)ma.kind1, ma.prm11, ma.prm12);
        SetParam((Ability.Kind)ma.kind2, ma.prm21, ma.prm22);
    }

    public void AddParam(AbilityParam add_param)
    {
        TypeParam.TypeParamAdd(add_param.TypeParam);
        BurstGaugeUp += add_param.BurstGaugeUp;
        BurstScoreUp += add_param.BurstScoreUp;
        FinishUp += add_param.FinishUp;
    }

    /// <summary>
    /// Kinds not in the switch, like None, change nothing; only TypeUp uses prm1, passing it with
    /// prm2 to TypeParamAdd, while the other kinds add prm2 alone.
    /// </summary>
    private void SetParam(Ability.Kind kind, int prm1, int prm2)
    {
        if (kind == Ability.Kind.None) return;

        switch (kind)
        {
            case Ability.Kind.TypeUp:
                TypeParam.TypeParamAdd(prm1, prm2);
                break;

            case Ability.Kind.BurstGaugeUp:
                BurstGaugeUp += prm2;
                break;

            case Ability.Kind.BurstChainUp:
                BurstScoreUp += prm2;
                break;

            case Ability.Kind.FinihUp:
                FinishUp += prm2;
                break;
        }
    }
}

public class BattleFailEndViewMediator : Mediator
{
    BattleFailEndView m_BattleFailEndView;

    public BattleFailEndViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        m_BattleFailEndView = (BattleFailEndView)viewComponent;
    }

    public void ChangePlayerRank(int value)
    {
        m_BattleFailEndView.ChangePlayerRank(value);
    }

    public void ChangePlayerExp(int value)
    {
        m_BattleFailEndView.ChangePlayerExp(value);
    }

    public void ChangeKillName(string value)
    {
        m_BattleFailEndView.ChangeKillName(value);
    }
}

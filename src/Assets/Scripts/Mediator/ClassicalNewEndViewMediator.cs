/*
 * Relays a list of end-of-game rank entries to the end view, one entry at a time.
 */
using System.Collections.Generic;

public class ClassicalNewEndViewMediator:Mediator
{
    ClassicalNewEndView m_ClassicalNewEndView;
    public ClassicalNewEndViewMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
    {
        m_ClassicalNewEndView = (ClassicalNewEndView)viewComponent;
    }

    public void AddRankInfo(List<PlayerRankData> rankDatas)
	{
		// A null list adds no rows; otherwise each entry becomes one row.
		if (rankDatas==null)
		{
            return;
		}
        for (int i = 0; i < rankDatas.Count; i++)
        {
            m_ClassicalNewEndView.AddRankInfo(rankDatas[i]);


        }

    }

}

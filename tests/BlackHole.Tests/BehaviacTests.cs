/*
 * Loads the generated registry, looks up metas and methods by numeric id, clones two method
 * wrappers, binds their parameters from property strings, runs them on a ListAgent, and then
 * unloads the registry again.
 */
using System.Collections.Generic;
using behaviac;
using Xunit;

// The generated behaviac loader fills the agent registry, and its methods run on agents.
public class BehaviacTests
{
    public class ListAgent : BlackHoleAgent
    {
        public List<int> items = new List<int>();
    }

    [Fact]
    public void LoaderRegistersBothAgentsWhoseMethodsRunOnTheAgentAndUnloadRemovesThem()
    {
        var loader = new BehaviorLoaderImplement();
        Assert.True(loader.Load());
        Assert.Equal(typeof(Agent), AgentMeta.TypesRegisted["behaviac.Agent"]);
        Assert.Equal(typeof(BlackHoleAgent), AgentMeta.TypesRegisted["BlackHoleAgent"]);

        AgentMeta meta = AgentMeta.GetMeta(1309956418u);
        var agent = new ListAgent();
        Assert.Equal(false, meta.GetMethod(94731556u).GetValueObject(agent));
        // Clone before Load: Load writes the wrapper's own instance and parameter fields, so
        // loading the meta's shared method would change it for every later lookup.
        IMethod add = meta.GetMethod(2521019022u).Clone();
        add.Load(null, new[] { "Self.ListAgent::items", "const int 5" });
        add.Run(agent);
        // length is bound to the same items list but only read after add ran, so its
        // GetValueObject runs it and sees the one item, 5.
        IMethod length = AgentMeta.GetMeta(2436498804u).GetMethod(505785840u).Clone();
        length.Load(null, new[] { "Self.ListAgent::items" });
        Assert.Equal(new List<int> { 5 }, agent.items);
        Assert.Equal(1, length.GetValueObject(agent));

        Assert.True(loader.UnLoad());
        Assert.False(AgentMeta.TypesRegisted.ContainsKey("behaviac.Agent"));
        Assert.False(AgentMeta.TypesRegisted.ContainsKey("BlackHoleAgent"));
    }
}

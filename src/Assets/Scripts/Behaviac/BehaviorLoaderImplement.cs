/*
 * Sets up the behaviac runtime's call tables without calling agent methods by name. Load stores a
 * total signature and builds one AgentMeta per agent type. It files each meta in
 * AgentMeta._AgentMetas_ under a numeric key, fills it with method objects keyed by numeric ids,
 * and then registers each agent type by name. The nested CMethod classes adapt the static Agent
 * vector helpers in two steps: Load parses parameter strings into IInstanceMember values once, and
 * Run evaluates them against the given agent and calls the helper. UnLoad undoes the two name
 * registrations.
 */
using System.Collections;

namespace behaviac
{
	public class BehaviorLoaderImplement : BehaviorLoader
	{
		/// <summary>
		/// Wraps Agent.VectorAdd; _param0 resolves to the target list and _param1 to the element,
		/// both read from the agent passed to Run rather than fixed at Load time.
		/// </summary>
		private class CMethod_behaviac_Agent_VectorAdd : CAgentMethodVoidBase
		{
			private IInstanceMember _param0;
			private IInstanceMember _param1;

			public CMethod_behaviac_Agent_VectorAdd()
			{
			}

			/// <summary>
			/// Only the base part is copied from rhs; _param0 and _param1 stay null, so a clone
			/// needs its own Load before Run.
			/// </summary>
			public CMethod_behaviac_Agent_VectorAdd(CMethod_behaviac_Agent_VectorAdd rhs) : base(rhs)
			{
			}

			public override IMethod Clone()
			{
				return new CMethod_behaviac_Agent_VectorAdd(this);
			}

			/// <summary>
			/// Parses paramStrs[0] as an IList property and paramStrs[1] as an untyped one;
			/// paramStrs needs at least two entries, or the indexing throws
			/// IndexOutOfRangeException.
			/// </summary>
			public override void Load(string instance, string[] paramStrs)
			{
				_instance = instance;
				_param0 = AgentMeta.ParseProperty<IList>(paramStrs[0]);
				_param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
			}

			/// <summary>
			/// Both members are evaluated against self on every call, so the same method object can
			/// act on a different list per agent; a value that is not an IList makes the cast throw
			/// InvalidCastException.
			/// </summary>
			public override void Run(Agent self)
			{
				Agent.VectorAdd((IList)_param0.GetValueObject(self), _param1.GetValueObject(self));
			}
		}

		private class CMethod_behaviac_Agent_VectorClear : CAgentMethodVoidBase
		{
			private IInstanceMember _param0;

			public CMethod_behaviac_Agent_VectorClear()
			{
			}

			public CMethod_behaviac_Agent_VectorClear(CMethod_behaviac_Agent_VectorClear rhs) : base(rhs)
			{
			}

			public override IMethod Clone()
			{
				return new CMethod_behaviac_Agent_VectorClear(this);
			}

			public override void Load(string instance, string[] paramStrs)
			{
				_instance = instance;
				_param0 = AgentMeta.ParseProperty<IList>(paramStrs[0]);
			}

			public override void Run(Agent self)
			{
				Agent.VectorClear((IList)_param0.GetValueObject(self));
			}
		}

		/// <summary>
		/// Run stores its bool result in _returnValue.value, a field held by the base type, instead
		/// of returning it.
		/// </summary>
		private class CMethod_behaviac_Agent_VectorContains : CAgentMethodBase<bool>
		{
			private IInstanceMember _param0;
			private IInstanceMember _param1;

			public CMethod_behaviac_Agent_VectorContains()
			{
			}

			public CMethod_behaviac_Agent_VectorContains(CMethod_behaviac_Agent_VectorContains rhs) : base(rhs)
			{
			}

			public override IMethod Clone()
			{
				return new CMethod_behaviac_Agent_VectorContains(this);
			}

			public override void Load(string instance, string[] paramStrs)
			{
				_instance = instance;
				_param0 = AgentMeta.ParseProperty<IList>(paramStrs[0]);
				_param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
			}

			public override void Run(Agent self)
			{
				_returnValue.value = Agent.VectorContains((IList)_param0.GetValueObject(self), _param1.GetValueObject(self));
			}
		}

		/// <summary>
		/// Like the contains wrapper, the count goes into _returnValue.value as an int; only one
		/// parameter string is read.
		/// </summary>
		private class CMethod_behaviac_Agent_VectorLength : CAgentMethodBase<int>
		{
			private IInstanceMember _param0;

			public CMethod_behaviac_Agent_VectorLength()
			{
			}

			public CMethod_behaviac_Agent_VectorLength(CMethod_behaviac_Agent_VectorLength rhs) : base(rhs)
			{
			}

			public override IMethod Clone()
			{
				return new CMethod_behaviac_Agent_VectorLength(this);
			}

			public override void Load(string instance, string[] paramStrs)
			{
				_instance = instance;
				_param0 = AgentMeta.ParseProperty<IList>(paramStrs[0]);
			}

			public override void Run(Agent self)
			{
				_returnValue.value = Agent.VectorLength((IList)_param0.GetValueObject(self));
			}
		}

		/// <summary>
		/// Same parameter layout as the add wrapper: the list first, then the element to remove.
		/// </summary>
		private class CMethod_behaviac_Agent_VectorRemove : CAgentMethodVoidBase
		{
			private IInstanceMember _param0;
			private IInstanceMember _param1;

			public CMethod_behaviac_Agent_VectorRemove()
			{
			}

			public CMethod_behaviac_Agent_VectorRemove(CMethod_behaviac_Agent_VectorRemove rhs) : base(rhs)
			{
			}

			public override IMethod Clone()
			{
				return new CMethod_behaviac_Agent_VectorRemove(this);
			}

			public override void Load(string instance, string[] paramStrs)
			{
				_instance = instance;
				_param0 = AgentMeta.ParseProperty<IList>(paramStrs[0]);
				_param1 = AgentMeta.ParseProperty<object>(paramStrs[1]);
			}

			public override void Run(Agent self)
			{
				Agent.VectorRemove((IList)_param0.GetValueObject(self), _param1.GetValueObject(self));
			}
		}

		public override bool Load()
		{
			// Set on AgentMeta as one value for the whole table before any per-type meta is
			// created.
			AgentMeta.TotalSignature = 1762101912u;

			AgentMeta meta;

			// behaviac.Agent
			meta = new AgentMeta(24743406u);
			// The meta is reached later by this key; the number passed to the AgentMeta
			// constructor just above is a separate value.
			AgentMeta._AgentMetas_[2436498804u] = meta;
			// Methods are keyed by number, not by name, and each id stands for the same method in
			// every meta that registers it.
			meta.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate(string param0) { Agent.LogMessage(param0); }));
			meta.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
			meta.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
			meta.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
			meta.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
			meta.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());

			// BlackHoleAgent
			meta = new AgentMeta(1791077675u);
			AgentMeta._AgentMetas_[1309956418u] = meta;
			// BlackHoleAgent's meta repeats every base Agent entry under the same ids and adds its
			// own. Each lambda casts self to BlackHoleAgent, so running one against another agent
			// type throws InvalidCastException.
			meta.RegisterMethod(1370695366u, new CAgentMethodVoid(delegate(Agent self) { ((BlackHoleAgent)self).EscapeHole(); }));
			meta.RegisterMethod(536692034u, new CAgentMethodVoid(delegate(Agent self) { ((BlackHoleAgent)self).ExplandCheckRange(); }));
			meta.RegisterMethod(94731556u, new CAgentMethod<bool>(delegate(Agent self) { return ((BlackHoleAgent)self).FindEat(); }));
			meta.RegisterMethod(2659737011u, new CAgentMethod<bool>(delegate(Agent self) { return ((BlackHoleAgent)self).FindOverSelfHole(); }));
			meta.RegisterMethod(961503149u, new CAgentMethod<bool>(delegate(Agent self) { return ((BlackHoleAgent)self).FindUnderSelfHole(); }));
			// The int argument is passed straight through to GenerateDetectionRange.
			meta.RegisterMethod(438513117u, new CAgentMethodVoid<int>(delegate(Agent self, int count) { ((BlackHoleAgent)self).GenerateDetectionRange(count); }));
			meta.RegisterMethod(1045109914u, new CAgentStaticMethodVoid<string>(delegate(string param0) { Agent.LogMessage(param0); }));
			meta.RegisterMethod(1793645156u, new CAgentMethod<bool>(delegate(Agent self) { return ((BlackHoleAgent)self).MoveToTarget(); }));
			// These are new prototype objects, not the ones registered for behaviac.Agent, so the
			// two metas share no method instances.
			meta.RegisterMethod(2521019022u, new CMethod_behaviac_Agent_VectorAdd());
			meta.RegisterMethod(2306090221u, new CMethod_behaviac_Agent_VectorClear());
			meta.RegisterMethod(3483755530u, new CMethod_behaviac_Agent_VectorContains());
			meta.RegisterMethod(505785840u, new CMethod_behaviac_Agent_VectorLength());
			meta.RegisterMethod(502968959u, new CMethod_behaviac_Agent_VectorRemove());

			// Name registration comes after both metas are filled; these strings must match the
			// ones UnLoad passes.
			AgentMeta.Register<Agent>("behaviac.Agent");
			AgentMeta.Register<BlackHoleAgent>("BlackHoleAgent");

			// Reports success unconditionally; no step here returns false.
			return true;
		}

		public override bool UnLoad()
		{
			AgentMeta.UnRegister<Agent>("behaviac.Agent");
			AgentMeta.UnRegister<BlackHoleAgent>("BlackHoleAgent");

			return true;
		}
	}
}

// Stand-in for behaviac's member and method wrappers (not their code): what its generated loader constructs and runs on an agent.
using System;

namespace behaviac
{
    public interface IInstanceMember
    {
        object GetValueObject(Agent self);
    }

    public interface IMethod : IInstanceMember
    {
        IMethod Clone();
        void Load(string instance, string[] paramStrs);
        void Run(Agent self);
    }

    public class CInstanceConst<T> : IInstanceMember
    {
        public T value;

        public CInstanceConst(T v = default(T))
        {
            value = v;
        }

        public object GetValueObject(Agent self)
        {
            return value;
        }
    }

    // What every method wrapper shares: the instance it runs on ("Self") and its loading.
    public abstract class CAgentMethodCommon : IMethod
    {
        protected string _instance = "Self";

        protected CAgentMethodCommon()
        {
        }

        protected CAgentMethodCommon(CAgentMethodCommon rhs)
        {
            _instance = rhs._instance;
        }

        public abstract IMethod Clone();

        public virtual void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
        }

        public abstract void Run(Agent self);

        public abstract object GetValueObject(Agent self);
    }

    public abstract class CAgentMethodVoidBase : CAgentMethodCommon
    {
        protected CAgentMethodVoidBase()
        {
        }

        protected CAgentMethodVoidBase(CAgentMethodVoidBase rhs) : base(rhs)
        {
        }

        public override object GetValueObject(Agent self)
        {
            Run(self);
            return null;
        }
    }

    public abstract class CAgentMethodBase<T> : CAgentMethodCommon
    {
        protected CInstanceConst<T> _returnValue = new CInstanceConst<T>();

        protected CAgentMethodBase()
        {
        }

        protected CAgentMethodBase(CAgentMethodBase<T> rhs) : base(rhs)
        {
        }

        // Runs the method on the agent and answers what it returned.
        public override object GetValueObject(Agent self)
        {
            Run(self);
            return _returnValue.value;
        }
    }

    public class CAgentMethodVoid : CAgentMethodVoidBase
    {
        private readonly Action<Agent> m_Method;

        public CAgentMethodVoid(Action<Agent> method)
        {
            m_Method = method;
        }

        public override IMethod Clone()
        {
            return new CAgentMethodVoid(m_Method) { _instance = _instance };
        }

        /// <summary>
        /// Runs on self as given and never reads _instance, which Load and Clone only store;
        /// behaviac's wrappers instead resolve the agent named by the instance string from self
        /// before calling.
        /// </summary>
        public override void Run(Agent self)
        {
            m_Method(self);
        }
    }

    public class CAgentMethodVoid<P1> : CAgentMethodVoidBase
    {
        private readonly Action<Agent, P1> m_Method;
        private IInstanceMember m_Param1;

        public CAgentMethodVoid(Action<Agent, P1> method)
        {
            m_Method = method;
        }

        public override IMethod Clone()
        {
            return new CAgentMethodVoid<P1>(m_Method) { _instance = _instance, m_Param1 = m_Param1 };
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            m_Param1 = AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            m_Method(self, m_Param1 == null ? default(P1) : (P1)m_Param1.GetValueObject(self));
        }
    }

    public class CAgentStaticMethodVoid<P1> : CAgentMethodVoidBase
    {
        private readonly Action<P1> m_Method;
        private IInstanceMember m_Param1;

        public CAgentStaticMethodVoid(Action<P1> method)
        {
            m_Method = method;
        }

        public override IMethod Clone()
        {
            return new CAgentStaticMethodVoid<P1>(m_Method) { _instance = _instance, m_Param1 = m_Param1 };
        }

        public override void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            m_Param1 = AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            m_Method(m_Param1 == null ? default(P1) : (P1)m_Param1.GetValueObject(self));
        }
    }

    public class CAgentMethod<R> : CAgentMethodBase<R>
    {
        private readonly Func<Agent, R> m_Method;

        public CAgentMethod(Func<Agent, R> method)
        {
            m_Method = method;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R>(m_Method) { _instance = _instance };
        }

        public override void Run(Agent self)
        {
            _returnValue.value = m_Method(self);
        }
    }
}

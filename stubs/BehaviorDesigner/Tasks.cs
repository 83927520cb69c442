// Stand-in for Behavior Designer's tasks (not its code): the task base, actions and the Sequence and Selector composites.
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Behavior Designer's TaskStatus begins with Inactive, which this stub lacks, so Failure,
    /// Success and Running are each one lower as numbers here.
    /// </summary>
    public enum TaskStatus
    {
        Failure,
        Success,
        Running
    }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;
        private bool m_Running;

        // Once, when the tree is built for its owner.
        public virtual void OnAwake()
        {
        }

        // Each time the task is entered, before its first OnUpdate.
        public virtual void OnStart()
        {
        }

        // Each tick while it runs; Running keeps it going at the next frame.
        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        // When it answers Success or Failure, or the tree stops while it runs.
        public virtual void OnEnd()
        {
        }

        protected T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void Bind(BehaviorTree owner)
        {
            gameObject = owner.gameObject;
            transform = owner.transform;
            OnAwake();
        }

        internal TaskStatus Tick()
        {
            if (!m_Running)
            {
                m_Running = true;
                OnStart();
            }
            TaskStatus status = OnUpdate();
            if (status != TaskStatus.Running)
            {
                m_Running = false;
                OnEnd();
            }
            return status;
        }

        internal virtual void Stop()
        {
            if (m_Running)
            {
                m_Running = false;
                OnEnd();
            }
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Composite : Task
    {
        public List<Task> Children = new List<Task>();
        private int m_Index;

        // The answer that moves on to the next child (Sequence: Success, Selector: Failure); any other one ends the composite.
        protected abstract TaskStatus ContinueOn { get; }

        public override void OnStart()
        {
            m_Index = 0;
        }

        public override TaskStatus OnUpdate()
        {
            for (; m_Index < Children.Count; m_Index++)
            {
                TaskStatus status = Children[m_Index].Tick();
                if (status != ContinueOn)
                {
                    return status;
                }
            }
            return ContinueOn;
        }

        internal override void Bind(BehaviorTree owner)
        {
            base.Bind(owner);
            foreach (Task child in Children)
            {
                child.Bind(owner);
            }
        }

        internal override void Stop()
        {
            foreach (Task child in Children)
            {
                child.Stop();
            }
            base.Stop();
        }
    }

    public class Sequence : Composite
    {
        protected override TaskStatus ContinueOn { get { return TaskStatus.Success; } }
    }

    public class Selector : Composite
    {
        protected override TaskStatus ContinueOn { get { return TaskStatus.Failure; } }
    }
}

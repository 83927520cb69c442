// Stand-in for Behavior Designer's BehaviorTree and ExternalBehavior (not its code): a component that builds a task tree from JSON and ticks it each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime
{
    // Its JSON (Resources.Load fills the field): { "root": { "type": "Selector", "children": [ { "type": "MyTask", "someField": 1 }, ... ] } }.
    // "type" names a Task class (short or full name); other keys set the task's public fields.
    public class ExternalBehavior : ScriptableObject
    {
        public JObject root;
    }

    public class BehaviorTree : MonoBehaviour
    {
        private static readonly Dictionary<string, Type> s_TaskTypes = new Dictionary<string, Type>();
        private ExternalBehavior m_ExternalBehavior;
        private Task m_Root;

        // Setting it builds the tree from its JSON; it starts at the next Update.
        public ExternalBehavior ExternalBehavior
        {
            get { return m_ExternalBehavior; }
            set
            {
                if (m_Root != null)
                {
                    m_Root.Stop();
                }
                m_ExternalBehavior = value;
                m_Root = value != null && value.root != null ? Build(value.root) : null;
                if (m_Root != null)
                {
                    m_Root.Bind(this);
                }
            }
        }

        // One tick of the tree; a finished tree starts again at the next frame.
        private void Update()
        {
            if (m_Root != null)
            {
                m_Root.Tick();
            }
        }

        private void OnDisable()
        {
            if (m_Root != null)
            {
                m_Root.Stop();
            }
        }

        private static Task Build(JObject node)
        {
            string typeName = (string)node["type"];
            Task task = (Task)Activator.CreateInstance(FindTaskType(typeName), true);
            JObject fields = (JObject)node.DeepClone();
            fields.Remove("type");
            fields.Remove("children");
            JsonConvert.PopulateObject(fields.ToString(), task);
            JArray children = node["children"] as JArray;
            if (children != null)
            {
                Composite composite = task as Composite;
                if (composite == null)
                {
                    throw new InvalidOperationException("BehaviorTree: task " + typeName + " has children but is no composite");
                }
                foreach (JToken child in children)
                {
                    composite.Children.Add(Build((JObject)child));
                }
            }
            return task;
        }

        private static Type FindTaskType(string name)
        {
            Type type;
            if (!s_TaskTypes.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                    .Where(t => typeof(Task).IsAssignableFrom(t) && !t.IsAbstract && (t.FullName == name || t.Name == name))
                    .OrderBy(t => t.FullName == name ? 0 : 1)
                    .FirstOrDefault();
                if (type == null)
                {
                    throw new InvalidOperationException("BehaviorTree: no task type named " + name);
                }
                s_TaskTypes[name] = type;
            }
            return type;
        }
    }
}

/*
 * Holds named triggers of three kinds and answers whether a name is active and how far its
 * progress has come. A single trigger has its own state and an optional handler that supplies
 * progress. A multi trigger is active when all of its listed names are, and an alternatives
 * trigger when any of them is. Composite names resolve recursively down to singles.
 * SetActiveHandler and ResetHandler walk the same lists to reach each single trigger behind a
 * composite name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace StarSplitter
{
    [Serializable]
    public class GameTriggers
    {
        [Serializable]
        public class TriggerSingle : System.Runtime.Serialization.ISerializable
        {
            public string name = string.Empty;
            public bool state = false;
            public string disciption = string.Empty;
            /// <summary>
            /// Supplies progress values and receives Active and reset calls. When it is null,
            /// progress reads as 0.
            /// </summary>
            public TriggerHandler handler;
            public TriggerSingle()
            {
            }
            /// <summary>
            /// Restores the name and state written by GetObjectData.
            /// </summary>
            public TriggerSingle(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
            {
                name = (string)info.GetValue("name", typeof(string));
                state = (bool)info.GetValue("state", typeof(bool));
                if (handler != null)
                {
                    handler.progressValue = (float)info.GetValue("progress", typeof(float));
                }
            }
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                info.AddValue("name", name);
                info.AddValue("state", state);
                // progress is written only when a handler exists, so stored data may lack that
                // key.
                if (handler != null)
                {
                    info.AddValue("progress", handler.progressValue);
                }
            }
        }
        [Serializable]
        public class TriggerMulty
        {
            public string name = string.Empty;
            /// <summary>
            /// Names of other triggers, all of which must be active.
            /// </summary>
            public List<string> triggerList = new List<string>();
            public string disciption = string.Empty;
            public TriggerMulty()
            {
            }
        }
        [Serializable]
        public class TriggerAlternatives
        {
            public string name = string.Empty;
            /// <summary>
            /// Names of other triggers, any one of which is enough.
            /// </summary>
            public List<string> triggerList = new List<string>();
            public string disciption = string.Empty;
            public TriggerAlternatives()
            {
            }
        }
        /// <summary>
        /// IsActive and the progress getters search these lists in this order and stop at the first
        /// name match.
        /// </summary>
        public List<TriggerSingle> singleTriggers = new List<TriggerSingle>();
        public List<TriggerMulty> multyTrigers = new List<TriggerMulty>();
        public List<TriggerAlternatives> alternativeTrigers = new List<TriggerAlternatives>();

        public bool IsActive(string name)
        {
            if (name == string.Empty || name == string.Empty)
            {
                return false;
            }
            foreach (TriggerSingle trigger in singleTriggers)
            {
                if (trigger.name == name)
                {
                    return trigger.state;
                }
            }
            foreach (TriggerMulty triger in multyTrigers)
            {
                if (triger.name == name)
                {
                    // A multi trigger with no entries counts as inactive.
                    if (triger.triggerList.Count == 0)
                    {
                        return false;
                    }
                    foreach (string s in triger.triggerList)
                    {
                        // A list entry equal to the trigger's own name makes it inactive instead
                        // of recursing into itself.
                        if (s == name)
                        {
                            return false;
                        }
                        if (!IsActive(s))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            foreach (TriggerAlternatives triger in alternativeTrigers)
            {
                if (triger.name == name)
                {
                    foreach (string s in triger.triggerList)
                    {
                        // Entries are checked in order, so an active entry listed before a self
                        // reference still returns true.
                        if (s == name)
                        {
                            return false;
                        }
                        if (IsActive(s))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }

        public float GetProgressMax(string name)
        {
            if (name == string.Empty || name == string.Empty)
            {
                return 0;
            }
            foreach (TriggerSingle trigger in singleTriggers.Where((trigger) => trigger.name == name))
            {
                // Only the first single with this name is used, and its handler is asked with the
                // same name.
                return trigger.handler != null ? trigger.handler.GetTriggerProgressMax(name) : 0;
            }
            foreach (TriggerMulty triger in multyTrigers.Where((trigger) => trigger.name == name))
            {
                if (triger.triggerList.Count == 0)
                {
                    return 0;
                }
                float value = 0;
                float count = 0;
                foreach (string s in triger.triggerList)
                {
                    if (s == name)
                    {
                        return 0;
                    }
                    value += GetProgressMax(s);
                    count++;
                }
                // Multi progress is the mean of its entries. Example: entries with maximums of 10
                // and 4 give 7.
                return count == 0 ? 0 : value / count;
            }

            foreach (TriggerAlternatives triger in alternativeTrigers.Where((trigger) => trigger.name == name))
            {
                if (triger.triggerList.Count == 0)
                {
                    return 0;
                }
                float value = 0;
                foreach (string s in triger.triggerList)
                {
                    if (s == name)
                    {
                        return 0;
                    }
                    // Alternatives take the largest entry. Starting from 0 means negative values
                    // from entries read as 0.
                    value = Mathf.Max(value, GetProgressMax(s));
                }
                return value;
            }
            return 0;
        }

        public float GetProgressCur(string name)
        {
            if (name == string.Empty || name == string.Empty)
            {
                return 0;
            }
            foreach (TriggerSingle trigger in singleTriggers.Where((trigger) => trigger.name == name))
            {
                return trigger.handler != null ? trigger.handler.GetTriggerProgressCur(name) : 0;
            }
            foreach (TriggerMulty triger in multyTrigers.Where((trigger) => trigger.name == name))
            {
                if (triger.triggerList.Count == 0)
                {
                    return 0;
                }
                float value = 0;
                float count = 0;
                foreach (string s in triger.triggerList)
                {
                    if (s == name)
                    {
                        return 0;
                    }
                    // Current progress is averaged the same way as the maximum, so a multi's
                    // cur/max equals summed cur over summed max. Example: 5 of 10 and 4 of 4 give
                    // 4.5 of 7.
                    value += GetProgressCur(s);
                    count++;
                }
                return count == 0 ? 0 : value / count;
            }

            foreach (TriggerAlternatives triger in alternativeTrigers.Where((trigger) => trigger.name == name))
            {
                if (triger.triggerList.Count == 0)
                {
                    return 0;
                }
                float value = 0;
                foreach (string s in triger.triggerList)
                {
                    if (s == name)
                    {
                        return 0;
                    }
                    value = Mathf.Max(value, GetProgressCur(s));
                }
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Changes only the first single trigger with this name. Composite names are ignored, since
        /// their activity is derived from their entries.
        /// </summary>
        public void SetActivate(string name, bool state = true)
        {
            foreach (TriggerSingle trigger in singleTriggers.Where((trigger) => trigger.name == name))
            {
                trigger.state = state;
                return;
            }
        }

        /// <summary>
        /// A single trigger matched here must have a handler. A composite name fans out to every
        /// listed name in every multi and alternatives trigger with that name.
        /// </summary>
        public void SetActiveHandler(string name, bool state)
        {
            foreach (TriggerSingle trigger in singleTriggers.Where((trigger) => trigger.name == name))
            {
                trigger.handler.Active = state;
                return;
            }
            foreach (string s in multyTrigers.Where((triger) => triger.name == name).SelectMany<TriggerMulty, string, string>((triger) => triger.triggerList, (triger, s) => s))
            {
                SetActiveHandler(s, state);
            }

            foreach (string s in alternativeTrigers.Where((triger) => triger.name == name).SelectMany<TriggerAlternatives, string, string>((triger) => triger.triggerList, (triger, s) => s))
            {
                SetActiveHandler(s, state);
            }
        }

        /// <summary>
        /// Clears the handler's progress and sets the state to false for each single reached,
        /// walking composites the same way as SetActiveHandler.
        /// </summary>
        public void ResetHandler(string name)
        {
            foreach (TriggerSingle trigger in singleTriggers.Where((trigger) => trigger.name == name))
            {
                trigger.handler.ResetProgress();
                SetActivate(trigger.name, false);
                return;
            }

            foreach (string s in multyTrigers.Where((triger) => triger.name == name).SelectMany<TriggerMulty, string, string>((triger) => triger.triggerList, (triger, s) => s))
            {
                ResetHandler(s);
            }

            foreach (string s in alternativeTrigers.Where((triger) => triger.name == name).SelectMany<TriggerAlternatives, string, string>((triger) => triger.triggerList, (triger, s) => s))
            {
                ResetHandler(s);
            }
        }
    }
}

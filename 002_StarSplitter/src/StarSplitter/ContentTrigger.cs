/*
 * Evaluates named conditions kept in three lists. A single trigger stores its own bool. A "multy"
 * trigger is active only when every name it lists is active. An alternatives trigger is active
 * when any name it lists is active. IsActive searches the lists in that order and recurses into
 * the listed names, and the first entry with a matching name decides the result. A name repeated
 * across lists is therefore answered by the earliest list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace StarSplitter
{
    [System.Serializable]
    public class ContentTrigger
    {
        [System.Serializable]
        public class TriggerSingle
        {
            public string name = string.Empty;
            public string disciption = string.Empty;
            public bool state = false;
            public string hendler = null;
        }
        [System.Serializable]
        public class TriggerMulty
        {
            public string name = string.Empty;
            public List<string> triggerList = new List<string>();
            public string disciption = string.Empty;
        }
        [System.Serializable]
        public class TriggerAlternatives
        {
            public string name = string.Empty; 
            public List<string> triggerList = new List<string>();
            public string disciption = string.Empty; 
        }
        public List<TriggerSingle> singleTriggers = new List<TriggerSingle>();
        public List<TriggerMulty> multyTrigers = new List<TriggerMulty>();
        public List<TriggerAlternatives> alternativeTrigers = new List<TriggerAlternatives>();
        /// <summary>
        /// An empty or unknown name gives false. Example: multy "A" lists ["B","C"], with single B
        /// = true and single C = false; B passes, C fails, so "A" is false. A listed name equal to
        /// the trigger's own name also gives false.
        /// </summary>
        public bool IsActive(string name)
        {
            if(name == string.Empty || name==string.Empty)
            {
                return false;
            }
            foreach(TriggerSingle trigger in singleTriggers)
            {
                if(trigger.name == name)
                {
                    return trigger.state;
                }                
            }
            foreach(TriggerMulty trigger in multyTrigers)
            {
                if(trigger.name == name)
                {
                    // An empty "multy" list counts as not active, rather than trivially true.
                    if(trigger.triggerList.Count==0)
                    {
                        return false;
                    }
                    foreach(string s in trigger.triggerList)
                    {
                        if(s == name)
                        {
                            return false;
                        }
                        if(!IsActive(s))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            foreach(TriggerAlternatives trigger in alternativeTrigers)
            {
                if(trigger.name == name)
                {
                    // Stops at the first active alternative. An empty list falls through to false.
                    foreach(string s in trigger.triggerList)
                    {
                        if(s == name)
                        {
                            return false;
                        }
                        if(IsActive(s))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
            return false;
        }
    }
}

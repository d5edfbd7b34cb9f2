/*
 * Exposes the instance fields of one managed script by name for reading, writing and change
 * notification. On first use it reflects over the script's public and non-public instance fields,
 * keeping a FieldInfo and an empty handler slot for each name. Set writes through reflection and
 * then calls that field's handlers, Get reads the field, and Listen and Unlisten combine handlers
 * into the slot. Unknown names are logged and ignored, and Get then returns null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GlobalsManager : MonoBehaviour
{
    public MonoBehaviour _managedScript;

    private bool p_initialized;
    private Dictionary<string, FieldInfo> p_members = new Dictionary<string, FieldInfo>();
    private Dictionary<string, Delegate> p_events = new Dictionary<string, Delegate>();

    void Awake()
    {
        // Every public method also calls Init, so calls made before Awake still work.
        Init();
    }

    private void Init()
    {
        if(p_initialized)
        {
            return;
        }

        Type l_type = _managedScript.GetType();
        // With these flags, private fields declared in base classes are not returned.
        var l_members = l_type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        for(int l_i = 0; l_i < l_members.Length; ++l_i)
        {
            // Dictionary.Add throws if two returned fields share a name.
            p_members.Add(l_members[l_i].Name, l_members[l_i]);
            p_events.Add(l_members[l_i].Name, null);
        }

        p_initialized = true;
    }

    public void Set(string i_fieldName, object i_val)
    {
        Init();

        FieldInfo l_fieldInfo;
        if(p_members.TryGetValue(i_fieldName, out l_fieldInfo))
        {
            try
            {
                // SetValue throws when the type does not match; that case is logged and no
                // listeners are told (a listener's own exception is not caught here).
                l_fieldInfo.SetValue(_managedScript, i_val);

                ValueChangeEventHandler l_changeEvent;
                if((l_changeEvent = (ValueChangeEventHandler)p_events[i_fieldName]) != null)
                {
                    // Listeners receive the new value and null as changedBy.
                    l_changeEvent(i_val, null);
                }
            }
            catch(ArgumentException)
            {
                Debug.LogError("Invalid type");
            }
        }
        else
        {
            Debug.LogError("Invalid field");
        }
    }

    public object Get(string i_fieldName)
    {
        Init();

        FieldInfo l_fieldInfo;
        if(p_members.TryGetValue(i_fieldName, out l_fieldInfo))
        {
            return l_fieldInfo.GetValue(_managedScript);
        }

        Debug.LogError("Invalid field");
        return null;
    }

    public void Listen(string i_fieldName, ValueChangeEventHandler i_handler)
    {
        Init();

        FieldInfo l_fieldInfo;
        if(p_members.TryGetValue(i_fieldName, out l_fieldInfo))
        {
            // Combining with a null slot yields the handler itself, and removing the last handler
            // leaves null, which Set checks for.
            p_events[i_fieldName] = (ValueChangeEventHandler)p_events[i_fieldName] + i_handler;
        }
        else
        {
            Debug.LogError("Invalid field");
        }
    }

    public void Unlisten(string i_fieldName, ValueChangeEventHandler i_handler)
    {
        Init();

        FieldInfo l_fieldInfo;
        if(p_members.TryGetValue(i_fieldName, out l_fieldInfo))
        {
            p_events[i_fieldName] = (ValueChangeEventHandler)p_events[i_fieldName] - i_handler;
        }
        else
        {
            Debug.LogError("Invalid field");
        }
    }

    public delegate void ValueChangeEventHandler(object newValue, object changedBy);
}

/*
 * Switches between named expressions, each a set of renderers that are shown only while that
 * expression is current. At Start, expressions are indexed by name and hidden, and then the
 * default is shown. Setting a non-default expression can schedule a return to the default after
 * _defaultRestoreTime seconds, and any later set cancels that pending return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ExpressionItem
{
    public string _name;
    public Renderer[] _renderers;

    private bool p_enabled = true;

    public bool _enabled
    {
        get
        {
            return p_enabled;
        }
        set
        {
            // Renderers change only when the value really changes; since the field starts true,
            // the false set at Start hides them.
            if(p_enabled != value)
            {
                p_enabled = value;

                foreach(Renderer l_renderer in _renderers)
                {
                    l_renderer.enabled = p_enabled;
                }
            }
        }
    }
}

public class ExpressionManager : MonoBehaviour
{
    public ExpressionItem[] _expressions;
    public float _defaultRestoreTime = 4.0f;
    public string _default;

    private Hashtable p_table = new Hashtable();
    private ExpressionItem p_current;

    public event Action<ExpressionItem> _onExpressionSet;

    private void Start()
    {
        foreach(ExpressionItem l_item in _expressions)
        {
            // Hashtable.Add throws on a repeated name, so the names must be unique.
            p_table.Add(l_item._name, l_item);
            l_item._enabled = false;
        }

        ExpressionRestore();
    }

    public void DefaultExpressionSet(string i_default)
    {
        // If the old default is on screen, the new default is shown at once; otherwise only the
        // name changes, and it takes effect at the next restore.
        if(!_default.Equals(i_default))
        {
            if(p_current._name.Equals(_default))
            {
                ExpressionSet(i_default, false);
            }

            _default = i_default;
        }
    }

    public void RendererEnableSet(bool i_enable)
    {
        p_current._enabled = i_enable;
    }

    public void ExpressionRestore()
    {
        ExpressionSet(_default, false);
    }

    public void ExpressionSet(string i_name)
    {
        ExpressionSet(i_name, true);
    }

    public void ExpressionSet(string i_name, bool i_autoRestore)
    {
        // Unknown names are ignored and leave the current expression and any pending restore
        // untouched.
        if(p_table.ContainsKey(i_name))
        {
            if(p_current != null)
            {
                p_current._enabled = false;
            }

            p_current = p_table[i_name] as ExpressionItem;
            p_current._enabled = true;

            if(_onExpressionSet != null)
            {
                _onExpressionSet(p_current);
            }

            // Cancels a pending restore, so the wait restarts from each set: with a 4 s delay,
            // sets at 0 s and 3 s restore at 7 s.
            StopAllCoroutines();
            if(i_autoRestore && !_default.Equals(i_name))
            {
                StartCoroutine(DefaultRestore());
            }
        }
    }

    IEnumerator DefaultRestore()
    {
        // Uses scaled time, so the time scale stretches this wait.
        yield return new WaitForSeconds(_defaultRestoreTime);
        ExpressionRestore();
        yield break;
    }
}

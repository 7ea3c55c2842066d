/*
 * Coroutine wait that runs for a number of seconds of unscaled time, so it keeps going while the
 * time scale is zero.
 */
using System.Collections;
using UnityEngine;

public class CCWait : IEnumerator
{
    private float m_end;
    public CCWait(float time) {    
        m_end = Time.unscaledTime + time;    
    }    
    public object Current {    
        get { 
        	return MoveNext();    
        }     
    }    
            
    public bool MoveNext() {    
        return Time.unscaledTime < m_end;    
    }    
            
    public void Reset() {
		// With the end set to zero, the wait finishes as soon as unscaled time is past zero.
		m_end = 0;    
    }
}

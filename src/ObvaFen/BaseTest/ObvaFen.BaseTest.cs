/*
 * Declares a one-method interface that UI test types implement so callers can invoke Method
 * without knowing the concrete type.
 */
using System.ComponentModel.Design;

using UnityEngine;

namespace ObvaFen.BaseTest
{
    public interface BaseUIInterface
    { 
        void Method();
    }
}

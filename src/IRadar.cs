/*
 * Declares a load-balanced radar raising Detected with an IUnit.
 */
using Evtebex.Utils;
using System;

namespace Mars
{
    public interface IRadar : ILoadBalanced
	{
	    event Action<IUnit> Detected;
	}
}

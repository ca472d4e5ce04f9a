/*
 * Empty marker attribute that can only be applied to properties.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Property)]
public class ExposePropertyAttribute : Attribute
{
	public ExposePropertyAttribute()
	{
	}
}

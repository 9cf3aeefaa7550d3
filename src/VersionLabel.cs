/*
 * Shows the bundle version on the attached label at startup.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class VersionLabel : MonoBehaviour 
{
	void Start () {
		var l = GetComponent<UILabel>();
		l.text = String.Format("version {0}", BundleUtilities.BundleVersion);	
	}
	
}

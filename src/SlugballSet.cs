/*
 * Groups an empty material and color materials, each with highlight variants.
 */
using System;
using UnityEngine;

[Serializable]
public class SlugballSet {
	public Material SlugballEmpty, SlugballEmptyHighlight;
	public Material[] SlugballColors, SlugballColorsHighlight;

}

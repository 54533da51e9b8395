/*
 * Lists five lightmap UV2 handling choices with explicit values zero through four.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public enum MB2_LightmapOptions
	{
		preserve_current_lightmapping = 0,
		ignore_UV2 = 1,
		copy_UV2_unchanged = 2,
		generate_new_UV2_layout = 3,
		copy_UV2_unchanged_to_separate_rects = 4
	}
}

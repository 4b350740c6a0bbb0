/*
 * Holds shared primitive-generation settings (offset, UV generation, lightmap UVs, collider) that
 * one instance can copy from another.
 */
using UnityEngine;

namespace QuickPrimitives {
	public class QcBaseProperties
	{
		public Vector3 offset   = new Vector3( 0, 0, 0 );	
		public bool    genTextureCoords = true;
		public bool    genLightmapUvs  = false;
		public bool    addCollider     = true;
		
		/// <summary>
		/// Overwrites all four fields from source; a null source throws NullReferenceException.
		/// </summary>
		public void CopyFrom( QcBaseProperties source )
		{
			offset           = source.offset;
			genTextureCoords = source.genTextureCoords;
			genLightmapUvs   = source.genLightmapUvs;
			addCollider      = source.addCollider;
		}
	}
}

/*
 * Declares one interface for engine-version queries and for GameObject activation, scene object
 * lookup, Mesh UV, clearing, optimizing, blend shape and index format calls, plus renderer bones
 * and lightmap tiling. Code that works through it depends only on these signatures, not on the
 * class that implements them.
 */
using System;
using UnityEngine;

namespace DigitalOpus.MB.Core
{
	public interface MBVersionInterface
	{
		string version();
		int GetMajorVersion();
		int GetMinorVersion();
		bool GetActive(GameObject go);
		void SetActive(GameObject go, bool isActive);
		void SetActiveRecursively(GameObject go, bool isActive);
		UnityEngine.Object[] FindSceneObjectsOfType(Type t);
		bool IsRunningAndMeshNotReadWriteable(Mesh m);
		Vector2[] GetMeshUV3orUV4(Mesh m, bool get3, MB2_LogLevel LOG_LEVEL);
		void MeshClear(Mesh m, bool t);
		void MeshAssignUV3(Mesh m, Vector2[] uv3s);
		void MeshAssignUV4(Mesh m, Vector2[] uv4s);
		Vector4 GetLightmapTilingOffset(Renderer r);
		Transform[] GetBones(Renderer r);
		void OptimizeMesh(Mesh m);
		int GetBlendShapeFrameCount(Mesh m, int shapeIndex);
		float GetBlendShapeFrameWeight(Mesh m, int shapeIndex, int frameIndex);
		void GetBlendShapeFrameVertices(Mesh m, int shapeIndex, int frameIndex, Vector3[] vs, Vector3[] ns, Vector3[] ts);
		void ClearBlendShapes(Mesh m);
		void AddBlendShapeFrame(Mesh m, string nm, float wt, Vector3[] vs, Vector3[] ns, Vector3[] ts);
		int MaxMeshVertexCount();
		void SetMeshIndexFormatAndClearMesh(Mesh m, int numVerts, bool vertices, bool justClearTriangles);
	}
}

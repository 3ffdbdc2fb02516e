/*
 * Silhouette mode: on enable, every MeshRenderer and SkinnedMeshRenderer under the stage screen
 * gets the first configured material, so the whole screen shares one look.
 */
using System;
using UnityEngine;

namespace Zensator.DinoHiddenObject
{
    public class DhoStageGameMode_Silhouette : DhoStageGameMode
    {
        [Serializable]
        public class NNormalModeSetting
        {
            [NonSerialized]public MeshRenderer[] MeshRenderers;
            [NonSerialized]public SkinnedMeshRenderer[] SkinnedMeshRenderers;
            public Material[] Materials;
        }

        public NNormalModeSetting NormalModeSetting;
        public override eGameMode GameMode => eGameMode.Silhouette;
        public override void Awake()
        {
            base.Awake();
        }
        public override void OnEnable()
        {
            base.OnEnable();

            // Materials must hold at least one entry, because index 0 is read for every renderer
            // below.
            Material[] TempMaterials = new Material[NormalModeSetting.Materials.Length];

            UnityEngine.Random.Range(0, NormalModeSetting.Materials.Length + 1);
            for (int i = 0; i < TempMaterials.Length; i++)
            {
                TempMaterials[i] = NormalModeSetting.Materials[i];
            }

            // Assigning .material gives each renderer its own instance of the first material.
            NormalModeSetting.MeshRenderers = StageGameScreen.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < NormalModeSetting.MeshRenderers.Length; i++)
            {
                NormalModeSetting.MeshRenderers[i].material = TempMaterials[0];
                for (int j = 0; j < NormalModeSetting.MeshRenderers[i].materials.Length; j++)
                {
                    NormalModeSetting.MeshRenderers[i].materials[j] = new Material(TempMaterials[0]);
                }
            }
            NormalModeSetting.SkinnedMeshRenderers = StageGameScreen.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < NormalModeSetting.SkinnedMeshRenderers.Length; i++)
            {
                NormalModeSetting.SkinnedMeshRenderers[i].material = TempMaterials[0];
            }
        }
    }
}

// Stand-in for Unity's Renderer: nothing is drawn; it keeps enabled and its materials, and
// material gives the renderer its own copy of sharedMaterial. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        public Material[] sharedMaterials = { new Material(Shader.Find("Diffuse")) };

        private bool ownMaterials;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; ownMaterials = false; }
        }

        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    ownMaterials = true;
                    var own = new Material[sharedMaterials.Length];
                    for (int i = 0; i < own.Length; i++)
                        own[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]);
                    sharedMaterials = own;
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; ownMaterials = true; }
        }

        public Material material
        {
            get { Material[] own = materials; return own.Length > 0 ? own[0] : null; }
            set { materials = new[] { value }; }
        }

        internal override void AfterClone()
        {
            sharedMaterials = (Material[])sharedMaterials.Clone();
        }
    }
}

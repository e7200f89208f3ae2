// Stand-in for Unity's KeyCode (the keys the host can press). Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Escape,
        Space,
        Return,
        Menu
    }
}

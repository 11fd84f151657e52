/*
 * Declares two plain enumerations naming processor architectures and device families, with no
 * behavior attached.
 */
namespace Ixvevo.DataCollection.Enums
{
    public enum SystemArchitecture
    {
        /// <summary>
        /// As the first member, unknown has value zero and is the default SystemArchitecture.
        /// </summary>
        unknown,
        ARM,
        ARM64,
        MIPS,
        x86,
        x64
    }

    public enum SystemFamily
    {
        desktop,
        phone,
        team,
        iot,
        others,
    }
}

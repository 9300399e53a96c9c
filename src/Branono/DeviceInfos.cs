/*
 * Device-info component that adds no members to DeviceInfosAndroid.
 */
using Branono;

namespace Branono
{
    public class DeviceInfos : DeviceInfosAndroid
    {
    }
}

using TorteBex.Library;
using System.Xml.Serialization;
using ALVAVIOSystem.Library;

namespace MasterOpc.Configurator
{
}

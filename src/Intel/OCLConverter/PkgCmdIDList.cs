/*
 * Menu command number that, paired with the command-set GUID, identifies the converter command.
 */
namespace Intel.OCLConverter
{
    static class PkgCmdIDList
    {
        public const uint cmdIdOCLConverterCommand = 0x100;
    }
}

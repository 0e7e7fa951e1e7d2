/* Stands in for the maker's native helpers SaveSelectedPath.dll / SaveSelectedPath_x64.dll
 * (exports SaveSelectedFilePath and SaveSelectedFilePath_x64), which write the paths selected in
 * Explorer to the given file. There is no Explorer here: both report no selection, so the
 * extension falls back to SharpContextMenu.SelectedItemPaths. */
int SaveSelectedFilePath(const char *saveFilePath)
{
    (void)saveFilePath;
    return 0;
}

int SaveSelectedFilePath_x64(const char *saveFilePath)
{
    (void)saveFilePath;
    return 0;
}

namespace VALRAFEN.Module
{
    public delegate void ScanListCleared();

}

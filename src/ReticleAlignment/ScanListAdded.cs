namespace VALRAFEN.Module
{
    public delegate void ScanListAdded(Coord coord);

}

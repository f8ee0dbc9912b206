namespace VALRAFEN.Module
{
    /// <summary> 측정할 파워 데이터를 측정 완료되면 호출될 이벤트 </summary>
    public delegate void EnergyMeasuredEvent(double energy);

}

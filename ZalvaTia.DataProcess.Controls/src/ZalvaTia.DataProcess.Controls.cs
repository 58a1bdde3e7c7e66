namespace ZalvaTia.DataProcess.Controls
{
}

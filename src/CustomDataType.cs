namespace CustomDataType
{
}

// Stands in for the enumerations of ADODB (Microsoft ActiveX Data Objects), with the values that
// Util.Dav uses.
namespace ADODB
{
	public enum ConnectModeEnum
	{
		adModeRead = 1,
		adModeWrite = 2,
		adModeReadWrite = 3
	}

	public enum RecordCreateOptionsEnum
	{
		adCreateNonCollection = 0,
		adCreateCollection = 0x2000,
		adCreateOverwrite = 0x4000000,
		adFailIfNotExists = -1
	}

	public enum RecordOpenOptionsEnum
	{
		adOpenRecordUnspecified = -1
	}

	public enum ObjectStateEnum
	{
		adStateClosed = 0,
		adStateOpen = 1
	}

	public enum CopyRecordOptionsEnum
	{
		adCopyUnspecified = -1
	}

	public enum StreamOpenOptionsEnum
	{
		adOpenStreamFromRecord = 4
	}

	public enum StreamTypeEnum
	{
		adTypeBinary = 1
	}

	public enum SaveOptionsEnum
	{
		adSaveCreateOverWrite = 2
	}
}

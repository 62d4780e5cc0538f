/*
 * Runs a scenery scan for the UI and exposes its results. Scan builds a fresh
 * SceneryInformationRepository on every call and processes the current scenery configuration with
 * the given arguments. An error whose message starts with "SF," is turned into a FolderNotFound
 * event carrying that message. MatchingFiles and Filter read from the repository of the last Scan,
 * so Scan must run before either is used.
 */
using System.Collections.Generic;
using WelnoVex.General.Messaging;
using WelnoVex.Flightsim.Helpers;
using WelnoVex.Flightsim.Types;

namespace WelnoVex.Flightsim.Scenery.Scanners
{
	public class SceneryInformationController 
	{
        public event FolderNotFoundDelegate FolderNotFound;
        public SceneryInformationController()
		{
			// The message service is created once and is what every Scan returns, rather than the
			// repository's own result.
			scanMessages = MessageService.CreateNewService(new DefaultMessageProcessor(new List<string>(), "FWIA"));
		}
		
		public MessageService Scan(SceneryScanArgs args)
		{
            sceneryInformationRepository = new SceneryInformationRepository();
            var mArgs = sceneryInformationRepository.Process(FSEnvironment.SceneryConfigRepository, args);
		    if (mArgs.Status == MessageType.Error)
		    {
		        // The repository returns "SF," followed by the stock airport's directory when that
		        // folder is not among the scenery areas; listeners get the whole string, prefix
		        // included.
		        if (mArgs.Message.StartsWith("SF,"))
		        {
                    if (FolderNotFound != null)
                    {
                        FolderNotFound(mArgs.Message);
                    }
		        }
		    }

			return scanMessages;
		}

	    public List<FSSceneryInformationRecord> MatchingFiles()
	    {
            return sceneryInformationRepository.Records;
	    }

        public ScanFileFilter Filter{get{ return sceneryInformationRepository.Filter;}}
        
        private readonly MessageService scanMessages;
		private SceneryInformationRepository sceneryInformationRepository;

	}
}

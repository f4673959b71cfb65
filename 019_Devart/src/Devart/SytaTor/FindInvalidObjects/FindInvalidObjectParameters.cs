/*
 * Holds the inputs of one search: the chosen databases, the chosen object types and the
 * connection. The constructor stores the given references without checks, null included. The
 * private setters stop callers from replacing them later, but the lists themselves can still be
 * changed.
 */
using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.FindInvalidObjects;

public class FindInvalidObjectParameters
{
    private IList<string> selectedDatabases;
    private IList<string> objectTypes;
    private IDataConnectionSupport connectionSupport;

    public IList<string> Databases
    {
        get
        {
            return selectedDatabases;
        }
        private set
        {
            selectedDatabases = value;
        }
    }

    public IList<string> ObjectTypes
    {
        get
        {
            return objectTypes;
        }
        private set
        {
            objectTypes = value;
        }
    }

    public IDataConnectionSupport ConnectionSupport
    {
        get
        {
            return connectionSupport;
        }
        private set
        {
            connectionSupport = value;
        }
    }

    /// <summary>
    /// The lists are kept by reference, so later changes made by the caller show through these
    /// properties.
    /// </summary>
    public FindInvalidObjectParameters(IList<string> selectedDatabases, IList<string> selectedObjectTypes, IDataConnectionSupport connectionSupport)
    {
        Databases = selectedDatabases;
        ObjectTypes = selectedObjectTypes;
        ConnectionSupport = connectionSupport;
    }
}

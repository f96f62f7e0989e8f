' Stand-in for the Connet knowledge engine (not to be had): loading a domain from
' knowledge-base tables. The knowledge objects: trees, nodes, concepts, thesauri, attributes.
Imports System.Collections
Imports System.Collections.Generic

Namespace Connet

    ''' <summary>A knowledge tree: its nodes by serial and the nodes each concept is associated with.</summary>
    Public Class KnowTree
        Private ReadOnly _treeName As String
        Private ReadOnly _comment As String
        Private ReadOnly _nodes As New Dictionary(Of String, KnowNode)(StringComparer.Ordinal)
        Private ReadOnly _assoc As New Dictionary(Of Concept, ArrayList)()

        Friend Sub New(treeName As String, comment As String)
            _treeName = treeName
            _comment = comment
        End Sub

        Public ReadOnly Property TreeName As String
            Get
                Return _treeName
            End Get
        End Property

        Public ReadOnly Property Comment As String
            Get
                Return _comment
            End Get
        End Property

        Public Function GetKnowNode(serial As String) As KnowNode
            Dim kn As KnowNode = Nothing
            If serial IsNot Nothing Then _nodes.TryGetValue(serial.Trim(), kn)
            Return kn
        End Function

        ''' <summary>An AssocNode for c holding this tree's nodes associated with c; Nothing when none.</summary>
        Public Function GetAssoc(c As Concept) As AssocNode
            Dim list As ArrayList = Nothing
            If c Is Nothing OrElse Not _assoc.TryGetValue(c, list) Then Return Nothing
            Dim an As New AssocNode(c)
            an.AssocList.AddRange(list)
            Return an
        End Function

        ''' <summary>Adds to list this tree's nodes associated with m.</summary>
        Public Sub GetAssocKnowNode(m As Meaning, list As ArrayList)
            Dim nodes As ArrayList = Nothing
            Dim c = TryCast(m, Concept)
            If c Is Nothing OrElse list Is Nothing OrElse Not _assoc.TryGetValue(c, nodes) Then Return
            list.AddRange(nodes)
        End Sub

        Public Overrides Function ToString() As String
            Return _treeName
        End Function

        Friend Sub AddNode(kn As KnowNode)
            If Not _nodes.ContainsKey(kn.Serial) Then _nodes.Add(kn.Serial, kn)
        End Sub

        ''' <summary>Links each node under the node whose serial is the longest proper prefix of its own.</summary>
        Friend Sub LinkNodes()
            Dim serials As New List(Of String)(_nodes.Keys)
            serials.Sort(StringComparer.Ordinal)
            For Each serial In serials
                For length = serial.Length - 1 To 1 Step -1
                    Dim parent As KnowNode = Nothing
                    If _nodes.TryGetValue(serial.Substring(0, length), parent) Then
                        parent.Children.Add(_nodes(serial))
                        Exit For
                    End If
                Next
            Next
        End Sub

        Friend Sub AddAssoc(c As Concept, kn As KnowNode)
            Dim list As ArrayList = Nothing
            If Not _assoc.TryGetValue(c, list) Then
                list = New ArrayList()
                _assoc.Add(c, list)
            End If
            If Not list.Contains(kn) Then list.Add(kn)
        End Sub
    End Class

    ''' <summary>A node of a knowledge tree.</summary>
    Public Class KnowNode
        Private ReadOnly _tree As Global.Connet.KnowTree
        Private ReadOnly _serial As String
        Private ReadOnly _name As String
        Private ReadOnly _children As New ArrayList()
        Private ReadOnly _attributes As New ArrayList()

        Friend Sub New(tree As Global.Connet.KnowTree, serial As String, name As String)
            _tree = tree
            _serial = serial
            _name = name
        End Sub

        Public ReadOnly Property Name As String
            Get
                Return _name
            End Get
        End Property

        Public ReadOnly Property Serial As String
            Get
                Return _serial
            End Get
        End Property

        Public ReadOnly Property KnowTree As Global.Connet.KnowTree
            Get
                Return _tree
            End Get
        End Property

        ''' <summary>The child nodes (KnowNode), by serial.</summary>
        Public ReadOnly Property Children As ArrayList
            Get
                Return _children
            End Get
        End Property

        ''' <summary>The node's attributes (Attribute).</summary>
        Public ReadOnly Property Attributes As ArrayList
            Get
                Return _attributes
            End Get
        End Property
    End Class

    ''' <summary>A meaning of a word.</summary>
    Public MustInherit Class Meaning
    End Class

    ''' <summary>A concept of the domain.</summary>
    Public Class Concept
        Inherits Meaning
        Private ReadOnly _concName As String
        Private _thesaurus As Global.Connet.Thesaurus
        Private ReadOnly _attributes As New ArrayList()

        Friend Sub New(concName As String)
            _concName = concName
        End Sub

        Public ReadOnly Property ConcName As String
            Get
                Return _concName
            End Get
        End Property

        ''' <summary>The thesaurus the concept belongs to; Nothing when none.</summary>
        Public ReadOnly Property Thesaurus As Global.Connet.Thesaurus
            Get
                Return _thesaurus
            End Get
        End Property

        ''' <summary>The concept's attributes (Attribute).</summary>
        Public ReadOnly Property Attributes As ArrayList
            Get
                Return _attributes
            End Get
        End Property

        Public Overrides Function ToString() As String
            Return _concName
        End Function

        Friend Sub SetThesaurus(th As Global.Connet.Thesaurus)
            _thesaurus = th
        End Sub
    End Class

    ''' <summary>A set of synonymous concepts.</summary>
    Public Class Thesaurus
        Private ReadOnly _synonList As New ArrayList()

        Friend Sub New()
        End Sub

        ''' <summary>The items (SynonItem) of the thesaurus.</summary>
        Public ReadOnly Property SynonList As ArrayList
            Get
                Return _synonList
            End Get
        End Property

        ''' <summary>The item of c; Nothing when c is not in the thesaurus.</summary>
        Public Function GetSynItem(c As Concept) As SynonItem
            For Each item As SynonItem In _synonList
                If item.Concept Is c Then Return item
            Next
            Return Nothing
        End Function
    End Class

    ''' <summary>A concept in a thesaurus.</summary>
    Public Class SynonItem
        Private ReadOnly _concept As Global.Connet.Concept
        Private ReadOnly _main As Boolean
        Private ReadOnly _isSynon As Boolean

        Friend Sub New(c As Global.Connet.Concept, main As Boolean, isSynon As Boolean)
            _concept = c
            _main = main
            _isSynon = isSynon
        End Sub

        Public ReadOnly Property Concept As Global.Connet.Concept
            Get
                Return _concept
            End Get
        End Property

        Public ReadOnly Property Main As Boolean
            Get
                Return _main
            End Get
        End Property

        Public ReadOnly Property IsSynon As Boolean
            Get
                Return _isSynon
            End Get
        End Property
    End Class

    ''' <summary>An attribute of a node or a concept: name and value are the Concept of that name where there is one, else the text.</summary>
    Public Class Attribute
        Private ReadOnly _attrName As Object
        Private ReadOnly _attrValue As Object

        Friend Sub New(attrName As Object, attrValue As Object)
            _attrName = attrName
            _attrValue = attrValue
        End Sub

        Public ReadOnly Property AttrName As Object
            Get
                Return _attrName
            End Get
        End Property

        Public ReadOnly Property AttrValue As Object
            Get
                Return _attrValue
            End Get
        End Property
    End Class

    ''' <summary>The knowledge nodes associated with a concept.</summary>
    Public Class AssocNode
        Private ReadOnly _assocList As New ArrayList()

        Public Sub New(c As Global.Connet.Concept)
        End Sub

        ''' <summary>The associated nodes (KnowNode).</summary>
        Public ReadOnly Property AssocList As ArrayList
            Get
                Return _assocList
            End Get
        End Property
    End Class

End Namespace

' Stand-in for the Connet knowledge engine (not to be had): loading a domain from
' knowledge-base tables (knowTree, knowNode, concept, assoc, attribute; see knowbase.sql).
Imports System.Collections
Imports System.Collections.Generic
Imports System.Data
Imports System.Data.Common
Imports System.Globalization

Namespace Connet

    ''' <summary>The knowledge server: keeps the open connection and the domain loaded from it.</summary>
    Public Class Server
        Private Shared _curServer As Server
        Private ReadOnly _database As DbConnection
        Private ReadOnly _curDomain As Global.Connet.Domain

        Public Sub New(database As DbConnection)
            If database.State <> ConnectionState.Open Then database.Open()
            _database = database
            _curDomain = New Global.Connet.Domain(database)
            _curServer = Me
        End Sub

        Public Shared ReadOnly Property CurServer As Server
            Get
                Return _curServer
            End Get
        End Property

        Public ReadOnly Property Database As DbConnection
            Get
                Return _database
            End Get
        End Property

        Public ReadOnly Property CurDomain As Global.Connet.Domain
            Get
                Return _curDomain
            End Get
        End Property
    End Class

    ''' <summary>A domain: its knowledge trees and concepts, loaded once from the tables.</summary>
    Public Class Domain
        Private ReadOnly _knowTreeList As New ArrayList()
        Private ReadOnly _trees As New Dictionary(Of String, KnowTree)(StringComparer.Ordinal)
        Private ReadOnly _concepts As New Dictionary(Of String, Concept)(StringComparer.Ordinal)
        ' For the parser: concepts by lower-case name, and the longest name by its first (lower-case) character.
        Friend ReadOnly ConceptsByLowerName As New Dictionary(Of String, ArrayList)(StringComparer.Ordinal)
        Friend ReadOnly MaxNameLength As New Dictionary(Of Char, Integer)()

        Friend Sub New(db As DbConnection)
            For Each r In Rows(db, "SELECT treeName, comment FROM knowTree ORDER BY treeName")
                Dim name = Str(r(0))
                If String.IsNullOrEmpty(name) OrElse _trees.ContainsKey(name) Then Continue For
                Dim kt As New KnowTree(name, If(Str(r(1)), ""))
                _trees.Add(name, kt)
                _knowTreeList.Add(kt)
            Next

            For Each r In Rows(db, "SELECT treeName, serial, name FROM knowNode")
                Dim kt = TreeOf(Str(r(0)))
                Dim serial = Str(r(1))
                If kt Is Nothing OrElse String.IsNullOrEmpty(serial) Then Continue For
                kt.AddNode(New KnowNode(kt, serial, If(Str(r(2)), "")))
            Next
            For Each kt As KnowTree In _knowTreeList
                kt.LinkNodes()
            Next

            Dim thesauri As New Dictionary(Of String, Thesaurus)(StringComparer.Ordinal)
            For Each r In Rows(db, "SELECT concName, thesaurus, isMain, isSynon FROM concept")
                Dim name = Str(r(0))
                If String.IsNullOrEmpty(name) OrElse _concepts.ContainsKey(name) Then Continue For
                Dim c As New Concept(name)
                _concepts.Add(name, c)
                Dim key = name.ToLowerInvariant()
                Dim same As ArrayList = Nothing
                If Not ConceptsByLowerName.TryGetValue(key, same) Then
                    same = New ArrayList()
                    ConceptsByLowerName.Add(key, same)
                End If
                same.Add(c)
                Dim longest As Integer
                If Not MaxNameLength.TryGetValue(key(0), longest) OrElse longest < key.Length Then MaxNameLength(key(0)) = key.Length

                Dim thesName = Str(r(1))
                If Not String.IsNullOrEmpty(thesName) Then
                    Dim th As Thesaurus = Nothing
                    If Not thesauri.TryGetValue(thesName, th) Then
                        th = New Thesaurus()
                        thesauri.Add(thesName, th)
                    End If
                    th.SynonList.Add(New SynonItem(c, Flag(r(2), False), Flag(r(3), True)))
                    c.SetThesaurus(th)
                End If
            Next

            For Each r In Rows(db, "SELECT concName, treeName, serial FROM assoc")
                Dim c = FindConcept(Str(r(0)))
                Dim kt = TreeOf(Str(r(1)))
                If c Is Nothing OrElse kt Is Nothing Then Continue For
                Dim kn = kt.GetKnowNode(Str(r(2)))
                If kn IsNot Nothing Then kt.AddAssoc(c, kn)
            Next

            For Each r In Rows(db, "SELECT treeName, serial, concName, attrName, attrValue FROM attribute")
                Dim nameText = Str(r(3))
                If String.IsNullOrEmpty(nameText) Then Continue For
                Dim valueText = Str(r(4))
                Dim attr As New Attribute(ConceptOrText(nameText), If(valueText Is Nothing, Nothing, ConceptOrText(valueText)))
                Dim concName = Str(r(2))
                If Not String.IsNullOrEmpty(concName) Then
                    Dim c = FindConcept(concName)
                    If c IsNot Nothing Then c.Attributes.Add(attr)
                Else
                    Dim kt = TreeOf(Str(r(0)))
                    Dim kn = If(kt Is Nothing, Nothing, kt.GetKnowNode(Str(r(1))))
                    If kn IsNot Nothing Then kn.Attributes.Add(attr)
                End If
            Next
        End Sub

        Public ReadOnly Property KnowTreeList As ArrayList
            Get
                Return _knowTreeList
            End Get
        End Property

        Public Function FindKnowTree(name As String) As KnowTree
            If name Is Nothing Then Return Nothing
            Return TreeOf(name.Trim())
        End Function

        Private Function TreeOf(name As String) As KnowTree
            Dim kt As KnowTree = Nothing
            If name IsNot Nothing Then _trees.TryGetValue(name, kt)
            Return kt
        End Function

        ''' <summary>The concept of that name: exactly, else ignoring case; Nothing when none.</summary>
        Friend Function FindConcept(name As String) As Concept
            If String.IsNullOrEmpty(name) Then Return Nothing
            Dim c As Concept = Nothing
            If _concepts.TryGetValue(name, c) Then Return c
            Dim same As ArrayList = Nothing
            If ConceptsByLowerName.TryGetValue(name.ToLowerInvariant(), same) Then Return CType(same(0), Concept)
            Return Nothing
        End Function

        Private Function ConceptOrText(text As String) As Object
            Dim c = FindConcept(text)
            If c IsNot Nothing Then Return c
            Return text
        End Function

        Private Shared Function Rows(db As DbConnection, sql As String) As List(Of Object())
            Dim result As New List(Of Object())
            Using cmd = db.CreateCommand()
                cmd.CommandText = sql
                Using reader = cmd.ExecuteReader()
                    While reader.Read()
                        Dim values(reader.FieldCount - 1) As Object
                        reader.GetValues(values)
                        result.Add(values)
                    End While
                End Using
            End Using
            Return result
        End Function

        Private Shared Function Str(o As Object) As String
            If o Is Nothing OrElse TypeOf o Is DBNull Then Return Nothing
            Return Convert.ToString(o, CultureInfo.InvariantCulture).Trim()
        End Function

        Private Shared Function Flag(o As Object, whenNull As Boolean) As Boolean
            If o Is Nothing OrElse TypeOf o Is DBNull Then Return whenNull
            Return Convert.ToInt64(o, CultureInfo.InvariantCulture) <> 0
        End Function
    End Class

End Namespace

import os
import sqlite3

URL = os.environ["URL"]
SITE = os.environ["SITE"]


def db(sql, *args):
    con = sqlite3.connect(SITE + "/App_Data/belsania.db")
    with con:
        rows = con.execute(sql, args).fetchall()
    con.close()
    return rows


def add_hotel(name, city):
    db("INSERT INTO Hotels (name, description, MaxPrice, city, address, phoneNumber, faxNo, adminRating, picturePath)"
       " VALUES (?, 'Quiet rooms', '40-90', ?, 'Main St 1', '111', '222', 4, 'hotel3.jpg')", name, city)
    return db("SELECT max(Id) FROM Hotels")[0][0]
